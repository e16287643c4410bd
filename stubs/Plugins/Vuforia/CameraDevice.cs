// Stand-in of Vuforia's CameraDevice (6-9 API), a device stand-in: there is no camera here, it only takes the focus mode.
namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_CONTINUOUSAUTO = 2
        }

        static readonly CameraDevice instance = new CameraDevice();

        public static CameraDevice Instance
        {
            get { return instance; }
        }

        /// <summary>Sets the focus mode; every mode is supported here, so it returns true.</summary>
        public bool SetFocusMode(FocusMode mode)
        {
            return true;
        }
    }
}
