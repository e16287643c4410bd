// Stand-in of Vuforia's CameraDevice (6-9 API), a device stand-in: there is no camera here, it only takes and remembers the focus mode.
namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_TRIGGERAUTO,
            FOCUS_MODE_CONTINUOUSAUTO,
            FOCUS_MODE_INFINITY,
            FOCUS_MODE_MACRO
        }

        static readonly CameraDevice instance = new CameraDevice();

        FocusMode mFocusMode = FocusMode.FOCUS_MODE_NORMAL;

        public static CameraDevice Instance
        {
            get { return instance; }
        }

        /// <summary>Sets the focus mode; every mode is supported here, so it returns true.</summary>
        public bool SetFocusMode(FocusMode mode)
        {
            mFocusMode = mode;
            return true;
        }
    }
}
