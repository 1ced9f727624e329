/*
 * Declares ViewRefresher, a callback type that takes no arguments and returns nothing.
 */
using System.Windows.Forms;

namespace Jalrivio.VisualizerFrame
{
    public delegate void ViewRefresher();
}
