/*
 * Records one clip with its path, state, recording start and end, and optional owning user and
 * camera.
 */
using System;

namespace BodyWornCamera.DAL
{
    public class Video
    {
        /// <summary>
        /// Saved shares Local's value and Acknowledged shares VideoEdge's, so both names match the
        /// same stored state.
        /// </summary>
        public enum VideoState { Local, Copying, VideoEdge, Saved = Local, Acknowledged = VideoEdge }
        public int Id { get; set; }
        public string Path { get; set; }
        public VideoState State { get; set; }
        public DateTime RecordingStart { get; set; }
        public DateTime RecordingEnd { get; set; }

        public User? User { get; set; }
        public Camera? Camera { get; set; }
    }
}
