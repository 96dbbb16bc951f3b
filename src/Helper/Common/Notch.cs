using UnityEngine;

namespace Helper.Common
{
    public static class Notch
    {
        /// <summary>
        /// The height the notch takes off the top of the screen; 0 on a screen without one.
        /// </summary>
        public static float Top()
        {
            return Screen.height - Screen.safeArea.yMax;
        }
    }
}
