/*
 * Defines the indexing run states, the message severity levels, and the callback delegates used to
 * report status text and to ask for a view refresh.
 */
using System.Windows.Forms;

namespace Jalrivio.BackBone
{
    public enum IndexStatus { Running, Finished, Paused };
    public enum StatusMessageLevel { Message, Warning, Error };
    public delegate void UpdateStatus(string statusString, StatusMessageLevel statusMessageLevel, IndexStatus indexStatus);
    public delegate void UpdateView();
}
