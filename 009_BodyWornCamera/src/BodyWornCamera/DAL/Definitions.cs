namespace BodyWornCamera.DAL
{
    /// <summary>
    /// These enums are numbered from zero in the order listed. Aliases reuse a value, so reordering
    /// or inserting a name changes what stored numbers mean.
    /// </summary>
    public class Definitions
    {
        // The web's names are the same values under the names it uses; a name keeps the digits that Utilities.ConvertEnumToInt reads, and the first name of a value is the one ToString gives.
        public enum Resolution { _640x480, _1280x720, _1920x1080, _1600x900_Px, _1280x720_Px = _1280x720, _1920x1080_Px = _1920x1080, HD = _1280x720 }
        /// <summary>
        /// _30_Frames and Thirty both equal _30fps (2), while _18_Frames and _24_Frames are 3 and
        /// 4.
        /// </summary>
        public enum FPS { _5fps, _15fps, _30fps, _18_Frames, _24_Frames, _30_Frames = _30fps, Thirty = _30fps }
        public enum AspectRatio { Aspect43, Aspect169, _4_3 = Aspect43, _16_9 = Aspect169 }

        // Camera Recording Settings
        public enum RecordingMode { StopOnFull, OverwriteOldest, ContinuousLooping, FixedLength5Minutes
        }
        /// <summary>
        /// _70_Percent and Urgent_125G take 6 and 7, after _100 (5), so numeric order is not
        /// percent order.
        /// </summary>
        public enum AlarmThreshold
        {
            _75, _80, _85, _90, _95, _100, _70_Percent, Urgent_125G,
            _75_Percent = _75, _80_Percent = _80, _85_Percent = _85, _90_Percent = _90, _95_Percent = _95
        }

        /// <summary>
        /// _60_Seconds and Minutes1 are the same value, 4; Minutes2 is 5.
        /// </summary>
        public enum PreRecording
        {
            NoPreRecording, Seconds10, Seconds20, Seconds30, Minutes1, Minutes2,
            None = NoPreRecording, _10_Seconds = Seconds10, _20_Seconds = Seconds20, _30_Seconds = Seconds30, _60_Seconds = Minutes1, _2_Minutes = Minutes2
        }

        public enum PostRecording
        {
            NoPostRecording, Seconds10, Seconds20, Seconds30, Minutes1, Minutes2,
            None = NoPostRecording, _10_Seconds = Seconds10, _20_Seconds = Seconds20, _30_Seconds = Seconds30, _60_Seconds = Minutes1, _2_Minutes = Minutes2
        }
    }
}
