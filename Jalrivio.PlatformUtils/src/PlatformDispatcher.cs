/*
 * Hands every caller the same WindowsUtils instance, created once when the class is first used,
 * whatever the platform.
 */
using Jalrivio.PlatformUtils.WindowsPlatform;
using System.Windows.Forms;


namespace Jalrivio.PlatformUtils
{
    public static class PlatformDispatcher
    {
		private static IUtils currentPlatformUtils = new WindowsUtils();
        
        public static IUtils GetUtils()
        {
            return currentPlatformUtils;
        }
       
    }
}
