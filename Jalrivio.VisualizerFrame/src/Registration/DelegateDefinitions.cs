/*
 * Declares NextScreen, a callback type that takes no arguments and has no return value.
 */
namespace Jalrivio.VisualizerFrame.Registration
{
    public delegate void NextScreen();
}
