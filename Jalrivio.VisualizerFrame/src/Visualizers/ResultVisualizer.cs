using System;

namespace Jalrivio.VisualizerFrame.Visualizers
{
    /// <summary>
    /// The display target a ResultRetriever sends its results to.
    /// </summary>
    public interface ResultVisualizer
    {
        /// <summary>
        /// Must run the delegate on the thread that owns the control; the retriever calls it from
        /// its worker thread.
        /// </summary>
        object Invoke(Delegate d);
        void Invalidate();
        void UpdateView(string title, object[] Items);
        /// <summary>
        /// Called with the retriever that is about to fill the view, before any results arrive.
        /// </summary>
        void SetRetriever(ResultRetriever retriever);
        void ResetResults(string title);
    }
}
