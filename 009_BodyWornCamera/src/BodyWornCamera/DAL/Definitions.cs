namespace BodyWornCamera.DAL
{
    public class Definitions
    {
        public enum Resolution { _640x480, _1280x720, _1920x1080  }
        public enum FPS { _5fps, _15fps, _30fps }
        public enum AspectRatio { Aspect43, Aspect169 }

        // Camera Recording Settings
        public enum RecordingMode { StopOnFull, OverwriteOldest
        }
        public enum AlarmThreshold
        {
            _75, _80, _85, _90, _95, _100
        }

        public enum PreRecording
        {
            NoPreRecording, Seconds10, Seconds20, Seconds30, Minutes1, Minutes2
        }

        public enum PostRecording
        {
            NoPostRecording, Seconds10, Seconds20, Seconds30, Minutes1, Minutes2
        }
    }
}
