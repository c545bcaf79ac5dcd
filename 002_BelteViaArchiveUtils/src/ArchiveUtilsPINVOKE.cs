/*
 * Declares the managed entry points into the native ArchiveUtils library through P/Invoke. Every
 * method is a static extern bound by an explicit EntryPoint, so the C# name and the exported
 * symbol are tied together only by the attribute. Native objects come back from constructor-style
 * calls as raw IntPtr values and are passed back in as HandleRef, which keeps the managed wrapper
 * reachable until each call returns. String arguments without MarshalAs cross as ANSI text, while
 * those marked LPWStr cross as UTF-16. Listener types hand their callbacks to native code through
 * the director_connect entry points, and the list and map families expose List-style and
 * dictionary-style operations on native containers.
 */
using System;
using System.Runtime.InteropServices;

namespace BelteVia.ArchiveUtils
{
    partial class ArchiveUtilsPINVOKE
    {
        /// <summary>
        /// Held in a static, protected field, so one instance is created with the class's type and
        /// shared by every caller and by derived types; nothing in this part of the class reads it.
        /// </summary>
        protected static ArchiveUtilsPINVOKE.SWIGExceptionHelper swigExceptionHelper = new ArchiveUtilsPINVOKE.SWIGExceptionHelper();

        /// <summary>
        /// Second shared helper, created and held the same way as the exception helper above, once
        /// per type and reachable from derived types because it is protected.
        /// </summary>
        protected static ArchiveUtilsPINVOKE.SWIGStringHelper swigStringHelper = new ArchiveUtilsPINVOKE.SWIGStringHelper();

        /// <summary>
        /// Third shared helper, set up like the two above; declarations below that need UTF-16 text
        /// state it themselves with MarshalAs(UnmanagedType.LPWStr) on each parameter or return
        /// value.
        /// </summary>
        protected static ArchiveUtilsPINVOKE.SWIGWStringHelper swigWStringHelper = new ArchiveUtilsPINVOKE.SWIGWStringHelper();

        /// <summary>
        /// Takes no arguments and returns the native address as a bare IntPtr with no ownership
        /// attached. The runtime locates the library named ArchiveUtils on the first call to any
        /// entry point, so a missing library or export shows up then as DllNotFoundException or
        /// EntryPointNotFoundException rather than at startup.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchiveFileUtils___")]
        public static extern IntPtr new_ArchiveFileUtils();


        /// <summary>
        /// Takes the object as HandleRef, which pairs the raw pointer with its managed wrapper and
        /// keeps that wrapper from being collected until this call returns; the void return leaves
        /// no way to report failure.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_ArchiveFileUtils___")]
        public static extern void delete_ArchiveFileUtils(HandleRef jarg1);


        /// <summary>
        /// Returns void, so any output has to come back through the native objects passed in; the
        /// string argument has no MarshalAs and so is converted to the ANSI code page, where
        /// characters the code page cannot represent are replaced.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveFileUtils_GetFileMetadata___")]
        public static extern void ArchiveFileUtils_GetFileMetadata(HandleRef jarg1, string jarg2, HandleRef jarg3);


        /// <summary>
        /// Both strings are passed in only, as ANSI copies; a .NET string parameter is never copied
        /// back, so nothing native code writes into these buffers reaches the caller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveFileUtils_TranslateLegacyDrive___")]
        public static extern void ArchiveFileUtils_TranslateLegacyDrive(HandleRef jarg1, string jarg2, string jarg3);


        /// <summary>
        /// Parameterless native constructor; the returned IntPtr is only an address, and whichever
        /// wrapper receives it decides when delete_ArchiveMetadata is called.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchiveMetadata___")]
        public static extern IntPtr new_ArchiveMetadata();


        /// <summary>
        /// Receives the same pointer that new_ArchiveMetadata produced, wrapped in HandleRef so the
        /// wrapper stays reachable for the duration of the call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_ArchiveMetadata___")]
        public static extern void delete_ArchiveMetadata(HandleRef jarg1);


        /// <summary>
        /// Returns a 64-bit signed value read from the native object; this declaration fixes only
        /// the width, not the unit or epoch.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetStartTimeUTC___")]
        public static extern long ArchiveMetadata_GetStartTimeUTC(HandleRef jarg1);


        /// <summary>
        /// Same 64-bit signed shape as the start-time getter; nothing here checks that the end
        /// value is not earlier than the start value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetEndTimeUTC___")]
        public static extern long ArchiveMetadata_GetEndTimeUTC(HandleRef jarg1);


        /// <summary>
        /// 64-bit signed result; whether it equals end minus start is decided on the native side,
        /// not by this declaration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetDuration___")]
        public static extern long ArchiveMetadata_GetDuration(HandleRef jarg1);


        /// <summary>
        /// The returned narrow string is copied into a managed string, and the marshaler then frees
        /// the native buffer with CoTaskMemFree, so the call relies on native code handing back
        /// memory allocated that way.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetTimezone___")]
        public static extern string ArchiveMetadata_GetTimezone(HandleRef jarg1);


        /// <summary>
        /// Plain 32-bit int result; a zero or negative value passes through unchanged, so a caller
        /// dividing by it must check first.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetFramesPerSecond___")]
        public static extern int ArchiveMetadata_GetFramesPerSecond(HandleRef jarg1);


        /// <summary>
        /// ANSI string return, copied and freed by the marshaler in the same way as the timezone
        /// getter.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetOutputFilename___")]
        public static extern string ArchiveMetadata_GetOutputFilename(HandleRef jarg1);


        /// <summary>
        /// Another ANSI string return; a null native pointer arrives as a null managed string
        /// rather than an empty one.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetEncoderInformation___")]
        public static extern string ArchiveMetadata_GetEncoderInformation(HandleRef jarg1);


        /// <summary>
        /// Returned as an ANSI string, not a Guid, so any parsing or format check is left to the
        /// caller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetUUID___")]
        public static extern string ArchiveMetadata_GetUUID(HandleRef jarg1);


        /// <summary>
        /// Returned as a raw int; mapping it to an enum is left to the caller, and values the
        /// caller does not know about pass through unchecked.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetEncryptionMode___")]
        public static extern int ArchiveMetadata_GetEncryptionMode(HandleRef jarg1);


        /// <summary>
        /// First of four constructor overloads, told apart by the __SWIG_n suffix in each export
        /// name; this one takes a string, two ints and a trailing string, all strings marshaled as
        /// ANSI.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchivePlaybackSession__SWIG_0___")]
        public static extern IntPtr new_ArchivePlaybackSession__SWIG_0(string jarg1, int jarg2, int jarg3, string jarg4);


        /// <summary>
        /// Same as the SWIG_0 overload without the trailing string, so native code supplies
        /// whatever value that argument takes when omitted.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchivePlaybackSession__SWIG_1___")]
        public static extern IntPtr new_ArchivePlaybackSession__SWIG_1(string jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Replaces the leading string of SWIG_0 with a native object passed by HandleRef; the two
        /// ints and the trailing ANSI string keep their positions.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchivePlaybackSession__SWIG_2___")]
        public static extern IntPtr new_ArchivePlaybackSession__SWIG_2(HandleRef jarg1, int jarg2, int jarg3, string jarg4);


        /// <summary>
        /// HandleRef form without the trailing string; a caller picks among the four exports only
        /// by which arguments it holds.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchivePlaybackSession__SWIG_3___")]
        public static extern IntPtr new_ArchivePlaybackSession__SWIG_3(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Counterpart of the four new_ArchivePlaybackSession overloads; any of their pointers is
        /// passed back here through the wrapper's HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_ArchivePlaybackSession___")]
        public static extern void delete_ArchivePlaybackSession(HandleRef jarg1);


        /// <summary>
        /// Takes a 32-bit float, so a value like 1.5f crosses exactly while 0.1f crosses as the
        /// nearest single-precision number.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_StartPlayback__SWIG_0___")]
        public static extern void ArchivePlaybackSession_StartPlayback__SWIG_0(HandleRef jarg1, float jarg2);


        /// <summary>
        /// Overload without the float, so the native side chooses the value the SWIG_0 form would
        /// otherwise receive.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_StartPlayback__SWIG_1___")]
        public static extern void ArchivePlaybackSession_StartPlayback__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// No arguments besides the handle and a void return, so a caller cannot learn from this
        /// call whether playback was running.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_StopPlayback___")]
        public static extern void ArchivePlaybackSession_StopPlayback(HandleRef jarg1);


        /// <summary>
        /// Declared after StopPlayback though numbered SWIG_2; it adds a 64-bit long before the
        /// float, giving four StartPlayback exports in all.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_StartPlayback__SWIG_2___")]
        public static extern void ArchivePlaybackSession_StartPlayback__SWIG_2(HandleRef jarg1, long jarg2, float jarg3);


        /// <summary>
        /// The long-only variant of SWIG_2, leaving out the float in the same way that SWIG_1
        /// leaves it out of SWIG_0.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_StartPlayback__SWIG_3___")]
        public static extern void ArchivePlaybackSession_StartPlayback__SWIG_3(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Both arguments are HandleRef; the listener's wrapper is kept reachable only until this
        /// call returns, so it does nothing to keep the listener alive afterwards.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_RegisterListener___")]
        public static extern void ArchivePlaybackSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Mirror of RegisterListener with the same argument shape; passing a listener that was
        /// never registered is handled, if at all, on the native side.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_UnregisterListener___")]
        public static extern void ArchivePlaybackSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Single-precision float like the StartPlayback overloads; no range is enforced here, so
        /// zero or negative values reach native code unchanged.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchivePlaybackSession_SetSpeed___")]
        public static extern void ArchivePlaybackSession_SetSpeed(HandleRef jarg1, float jarg2);


        /// <summary>
        /// Parameterless frame constructor; SWIG_1 further down is the form that takes an existing
        /// frame.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RGBFrame__SWIG_0___")]
        public static extern IntPtr new_RGBFrame__SWIG_0();


        /// <summary>
        /// Frees through the wrapper's HandleRef; a pointer read earlier from GetDataPtr or
        /// GetBytes on the same frame is just an address that this call does not clear.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RGBFrame___")]
        public static extern void delete_RGBFrame(HandleRef jarg1);


        /// <summary>
        /// 32-bit int result; a caller multiplying it by width and height should widen to long
        /// first, since the product of three ints can exceed int.MaxValue.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetBytesPerPixel___")]
        public static extern int RGBFrame_GetBytesPerPixel(HandleRef jarg1);


        /// <summary>
        /// Format comes back as a bare int with no enum attached, so its meaning has to be fixed by
        /// the caller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetFormat___")]
        public static extern int RGBFrame_GetFormat(HandleRef jarg1);


        /// <summary>
        /// Setter taking a 32-bit int; no lower bound is applied here, so zero or negative values
        /// reach native code.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_SetWidth___")]
        public static extern void RGBFrame_SetWidth(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Getter paired with RGBFrame_SetWidth; the two are separate exports, so one call cannot
        /// read and write.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetWidth___")]
        public static extern int RGBFrame_GetWidth(HandleRef jarg1);


        /// <summary>
        /// Height setter with the same unchecked int argument as SetWidth.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_SetHeight___")]
        public static extern void RGBFrame_SetHeight(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Height getter, returned as a 32-bit int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetHeight___")]
        public static extern int RGBFrame_GetHeight(HandleRef jarg1);


        /// <summary>
        /// Returned as an int rather than a float or fraction, so any ratio encoding is decided
        /// natively.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetAspectRatio___")]
        public static extern int RGBFrame_GetAspectRatio(HandleRef jarg1);


        /// <summary>
        /// 64-bit signed timestamp; its unit and epoch are not fixed by this declaration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetTimeStamp___")]
        public static extern long RGBFrame_GetTimeStamp(HandleRef jarg1);


        /// <summary>
        /// A second 64-bit timestamp kept apart from the one set by SetTimeStamp; nothing here ties
        /// the two values together.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetDisplayTimeStamp___")]
        public static extern long RGBFrame_GetDisplayTimeStamp(HandleRef jarg1);


        /// <summary>
        /// Writes the 64-bit value that RGBFrame_GetTimeStamp reads; nothing in this declaration
        /// touches the display timestamp.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_SetTimeStamp___")]
        public static extern void RGBFrame_SetTimeStamp(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Returns a raw address, not a copy; IntPtr carries no length, so a caller must get the
        /// byte count separately, for example from RGBFrame_GetBytesLength, before using
        /// Marshal.Copy.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetDataPtr___")]
        public static extern IntPtr RGBFrame_GetDataPtr(HandleRef jarg1);


        /// <summary>
        /// Also returns a bare IntPtr; the memory behind it is not owned by the marshaler and is
        /// not freed by this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetBytes___")]
        public static extern IntPtr RGBFrame_GetBytes(HandleRef jarg1);


        /// <summary>
        /// Byte count as a 32-bit int, so it can report at most 2,147,483,647 bytes; a negative
        /// value would make Marshal.Copy throw.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_GetBytesLength___")]
        public static extern int RGBFrame_GetBytesLength(HandleRef jarg1);


        /// <summary>
        /// Passes an ArrayAndSizeBundle, whose own declared layout decides how the array and its
        /// size are marshaled.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RGBFrame_SetBytes___")]
        public static extern void RGBFrame_SetBytes(HandleRef jarg1, ArrayAndSizeBundle jarg2);


        /// <summary>
        /// Constructor taking an existing frame by HandleRef and returning a new IntPtr, which
        /// needs its own wrapper and its own call to delete_RGBFrame.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RGBFrame__SWIG_1___")]
        public static extern IntPtr new_RGBFrame__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Parameterless audio frame constructor, the counterpart of new_RGBFrame__SWIG_0.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_AudioFrame__SWIG_0___")]
        public static extern IntPtr new_AudioFrame__SWIG_0();


        /// <summary>
        /// Frees the audio frame reached through the HandleRef; a pointer taken earlier from
        /// AudioFrame_GetBytes is not cleared by this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_AudioFrame___")]
        public static extern void delete_AudioFrame(HandleRef jarg1);


        /// <summary>
        /// Channel count as a 32-bit int; zero is not rejected here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetNumChannels___")]
        public static extern int AudioFrame_GetNumChannels(HandleRef jarg1);


        /// <summary>
        /// Writes the channel count; the value is not checked against the byte buffer set through
        /// SetBytes.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_SetNumChannels___")]
        public static extern void AudioFrame_SetNumChannels(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Sample rate returned as an int with no unit attached by the declaration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetSampleRate___")]
        public static extern int AudioFrame_GetSampleRate(HandleRef jarg1);


        /// <summary>
        /// Setter for the int sample rate; negative input passes through unchecked.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_SetSampleRate___")]
        public static extern void AudioFrame_SetSampleRate(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Bits per sample as an int; combined with the channel count it gives bytes per sample
        /// frame, for example 16 bits times 2 channels is 4 bytes.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetBitsPerSample___")]
        public static extern int AudioFrame_GetBitsPerSample(HandleRef jarg1);


        /// <summary>
        /// Writes bits per sample; a value that is not a multiple of 8 is not rejected here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_SetBitsPerSample___")]
        public static extern void AudioFrame_SetBitsPerSample(HandleRef jarg1, int jarg2);


        /// <summary>
        /// 64-bit signed timestamp of the audio frame.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetTimeStamp___")]
        public static extern long AudioFrame_GetTimeStamp(HandleRef jarg1);


        /// <summary>
        /// Writes the 64-bit timestamp; the display timestamp has no setter in this file.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_SetTimeStamp___")]
        public static extern void AudioFrame_SetTimeStamp(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Read-only 64-bit value with no matching setter declared here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetDisplayTimeStamp___")]
        public static extern long AudioFrame_GetDisplayTimeStamp(HandleRef jarg1);


        /// <summary>
        /// Raw address of the audio bytes; like the RGB frame's, it is only a pointer and carries
        /// no length.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetBytes___")]
        public static extern IntPtr AudioFrame_GetBytes(HandleRef jarg1);


        /// <summary>
        /// Byte count as a 32-bit int, to be paired with AudioFrame_GetBytes when copying the data
        /// out.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_GetBytesLength___")]
        public static extern int AudioFrame_GetBytesLength(HandleRef jarg1);


        /// <summary>
        /// Takes the same ArrayAndSizeBundle type as RGBFrame_SetBytes.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_AudioFrame_SetBytes___")]
        public static extern void AudioFrame_SetBytes(HandleRef jarg1, ArrayAndSizeBundle jarg2);


        /// <summary>
        /// Constructor from an existing audio frame passed by HandleRef; the result is a separate
        /// IntPtr needing its own delete_AudioFrame.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_AudioFrame__SWIG_1___")]
        public static extern IntPtr new_AudioFrame__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Creates the native listener object; callbacks are wired up only after
        /// IArchivePlaybackListener_director_connect is called on it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_IArchivePlaybackListener___")]
        public static extern IntPtr new_IArchivePlaybackListener();


        /// <summary>
        /// Frees the native listener; a session it was registered with is not told by this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_IArchivePlaybackListener___")]
        public static extern void delete_IArchivePlaybackListener(HandleRef jarg1);


        /// <summary>
        /// Passes the listener and a frame, both by HandleRef; this export lets managed code call
        /// the listener's native FrameReceived directly.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IArchivePlaybackListener_FrameReceived___")]
        public static extern void IArchivePlaybackListener_FrameReceived(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// State passed as an int; the mapping to a named state is not fixed here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IArchivePlaybackListener_PlaybackStateChanged___")]
        public static extern void IArchivePlaybackListener_PlaybackStateChanged(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Same two-HandleRef shape as FrameReceived, with the second argument an audio object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IArchivePlaybackListener_AudioReceived___")]
        public static extern void IArchivePlaybackListener_AudioReceived(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Takes only the listener, so any analytics payload is not visible in this signature.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IArchivePlaybackListener_AnalyticsReceived___")]
        public static extern void IArchivePlaybackListener_AnalyticsReceived(HandleRef jarg1);


        /// <summary>
        /// Error code as an int plus an ANSI message string; a null message is passed as a null
        /// pointer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IArchivePlaybackListener_ErrorReceived___")]
        public static extern void IArchivePlaybackListener_ErrorReceived(HandleRef jarg1, int jarg2, string jarg3);


        /// <summary>
        /// Hands five delegates to native code, matching in count the five
        /// IArchivePlaybackListener_ callback exports above. The marshaler keeps a delegate alive
        /// only for the duration of a call, so native code can invoke these later only while
        /// managed code still holds references to them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IArchivePlaybackListener_director_connect___")]
        public static extern void IArchivePlaybackListener_director_connect(HandleRef jarg1, IArchivePlaybackListener.SwigDelegateIArchivePlaybackListener_0 delegate0, IArchivePlaybackListener.SwigDelegateIArchivePlaybackListener_1 delegate1, IArchivePlaybackListener.SwigDelegateIArchivePlaybackListener_2 delegate2, IArchivePlaybackListener.SwigDelegateIArchivePlaybackListener_3 delegate3, IArchivePlaybackListener.SwigDelegateIArchivePlaybackListener_4 delegate4);


        /// <summary>
        /// Parameterless constructor for a timeline entry, added to lists through
        /// InputTimelineList_Add or Insert.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RecSummaryInputTimeline___")]
        public static extern IntPtr new_RecSummaryInputTimeline();


        /// <summary>
        /// Frees a timeline entry; one still stored in an InputTimelineList is held there by the
        /// list's own native storage.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RecSummaryInputTimeline___")]
        public static extern void delete_RecSummaryInputTimeline(HandleRef jarg1);


        /// <summary>
        /// 64-bit signed start value of the timeline entry.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInputTimeline_GetStartTimeUTC___")]
        public static extern long RecSummaryInputTimeline_GetStartTimeUTC(HandleRef jarg1);


        /// <summary>
        /// 64-bit signed end value; nothing in this declaration enforces end at or after start.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInputTimeline_GetEndTimeUTC___")]
        public static extern long RecSummaryInputTimeline_GetEndTimeUTC(HandleRef jarg1);


        /// <summary>
        /// Empties the native list; wrappers obtained earlier through getitem may point into the
        /// storage this call changes.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_Clear___")]
        public static extern void InputTimelineList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends the entry passed as the second HandleRef; the element wrapper is kept reachable
        /// only for this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_Add___")]
        public static extern void InputTimelineList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Count returned as an unsigned 32-bit value; converting it to int is exact up to
        /// 2,147,483,647.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_size___")]
        public static extern uint InputTimelineList_size(HandleRef jarg1);


        /// <summary>
        /// Allocated slot count, at least size under the usual vector rules; reading it has no side
        /// effect.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_capacity___")]
        public static extern uint InputTimelineList_capacity(HandleRef jarg1);


        /// <summary>
        /// Takes a uint slot count; a value below the current capacity does not shrink the list
        /// under the usual vector rules.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_reserve___")]
        public static extern void InputTimelineList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty-list constructor, the first of three overloads chosen by argument type.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_InputTimelineList__SWIG_0___")]
        public static extern IntPtr new_InputTimelineList__SWIG_0();


        /// <summary>
        /// Constructor from another list passed by HandleRef, returning a separate list pointer
        /// that needs its own delete.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_InputTimelineList__SWIG_1___")]
        public static extern IntPtr new_InputTimelineList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity; a negative int reaching this export has no check on
        /// the managed side.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_InputTimelineList__SWIG_2___")]
        public static extern IntPtr new_InputTimelineList__SWIG_2(int jarg1);


        /// <summary>
        /// Returns a pointer to a copy of the element at the int index; the copy needs its own
        /// owner.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_getitemcopy___")]
        public static extern IntPtr InputTimelineList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Returns a pointer to the element inside the list; it stays valid only while the list is
        /// neither changed in size nor deleted.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_getitem___")]
        public static extern IntPtr InputTimelineList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Overwrites the element at the index with the one passed by the third HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_setitem___")]
        public static extern void InputTimelineList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every element of the second list to the first; both are passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_AddRange___")]
        public static extern void InputTimelineList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Takes two ints and returns a new pointer for the resulting list, which needs its own
        /// wrapper and delete.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_GetRange___")]
        public static extern IntPtr InputTimelineList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one element at an int position; later elements move up by one.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_Insert___")]
        public static extern void InputTimelineList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at an int position, shifting later elements by that list's size.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_InsertRange___")]
        public static extern void InputTimelineList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the element at one int index; the list shrinks by one.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_RemoveAt___")]
        public static extern void InputTimelineList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes a span given by two ints; pointers from getitem past that point refer to moved
        /// storage afterwards.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_RemoveRange___")]
        public static extern void InputTimelineList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder: the HandleRef is the element to repeat and the int is the count,
        /// returning a new list pointer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_Repeat___")]
        public static extern IntPtr InputTimelineList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_Reverse__SWIG_0___")]
        public static extern void InputTimelineList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Ranged overload of Reverse, taking two ints in place of acting on the whole list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_Reverse__SWIG_1___")]
        public static extern void InputTimelineList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites elements starting at the int position with the contents of the list passed
        /// third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputTimelineList_SetRange___")]
        public static extern void InputTimelineList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the list; pointers obtained through getitem from it refer to freed storage
        /// afterwards.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_InputTimelineList___")]
        public static extern void delete_InputTimelineList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for one input summary.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RecSummaryInput___")]
        public static extern IntPtr new_RecSummaryInput();


        /// <summary>
        /// Frees the input summary; the timeline pointer from RecSummaryInput_GetTimeline refers
        /// into this object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RecSummaryInput___")]
        public static extern void delete_RecSummaryInput(HandleRef jarg1);


        /// <summary>
        /// 64-bit signed start value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInput_GetStartTimeUTC___")]
        public static extern long RecSummaryInput_GetStartTimeUTC(HandleRef jarg1);


        /// <summary>
        /// 64-bit signed end value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInput_GetEndTimeUTC___")]
        public static extern long RecSummaryInput_GetEndTimeUTC(HandleRef jarg1);


        /// <summary>
        /// Name returned as ANSI, copied into a managed string and the native buffer freed by the
        /// marshaler.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInput_GetName___")]
        public static extern string RecSummaryInput_GetName(HandleRef jarg1);


        /// <summary>
        /// Id as a 64-bit signed long, unlike RecSummaryEncoder_GetId, which returns a string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInput_GetId___")]
        public static extern long RecSummaryInput_GetId(HandleRef jarg1);


        /// <summary>
        /// Returns a raw pointer to an InputTimelineList-shaped result; it carries no ownership, so
        /// it should not be handed to delete_InputTimelineList unless the native side gives it up.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryInput_GetTimeline___")]
        public static extern IntPtr RecSummaryInput_GetTimeline(HandleRef jarg1);


        /// <summary>
        /// Clears the input summary list; element pointers taken from it earlier are affected.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_Clear___")]
        public static extern void InputsSummaryList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one input summary passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_Add___")]
        public static extern void InputsSummaryList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_size___")]
        public static extern uint InputsSummaryList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint, read without changing the list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_capacity___")]
        public static extern uint InputsSummaryList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count of elements.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_reserve___")]
        public static extern void InputsSummaryList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for InputsSummaryList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_InputsSummaryList__SWIG_0___")]
        public static extern IntPtr new_InputsSummaryList__SWIG_0();


        /// <summary>
        /// Constructor from an existing list passed by HandleRef; the result is a separate list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_InputsSummaryList__SWIG_1___")]
        public static extern IntPtr new_InputsSummaryList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_InputsSummaryList__SWIG_2___")]
        public static extern IntPtr new_InputsSummaryList__SWIG_2(int jarg1);


        /// <summary>
        /// Returns a pointer to a copy of the indexed summary.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_getitemcopy___")]
        public static extern IntPtr InputsSummaryList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Returns a pointer into the list's own storage for the indexed summary.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_getitem___")]
        public static extern IntPtr InputsSummaryList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the summary at the index with the object passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_setitem___")]
        public static extern void InputsSummaryList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every summary of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_AddRange___")]
        public static extern void InputsSummaryList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer built from the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_GetRange___")]
        public static extern IntPtr InputsSummaryList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one summary at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_Insert___")]
        public static extern void InputsSummaryList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts another list's summaries at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_InsertRange___")]
        public static extern void InputsSummaryList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the summary at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_RemoveAt___")]
        public static extern void InputsSummaryList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_RemoveRange___")]
        public static extern void InputsSummaryList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given summary the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_Repeat___")]
        public static extern IntPtr InputsSummaryList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_Reverse__SWIG_0___")]
        public static extern void InputsSummaryList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Ranged Reverse over the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_Reverse__SWIG_1___")]
        public static extern void InputsSummaryList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position using the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_InputsSummaryList_SetRange___")]
        public static extern void InputsSummaryList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the list and its stored summaries.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_InputsSummaryList___")]
        public static extern void delete_InputsSummaryList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for an encoder summary.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RecSummaryEncoder___")]
        public static extern IntPtr new_RecSummaryEncoder();


        /// <summary>
        /// Frees the encoder summary; the pointer from GetInputsSummary refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RecSummaryEncoder___")]
        public static extern void delete_RecSummaryEncoder(HandleRef jarg1);


        /// <summary>
        /// ANSI string return for the encoder's name.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetName___")]
        public static extern string RecSummaryEncoder_GetName(HandleRef jarg1);


        /// <summary>
        /// Id returned as a string, unlike the long id of RecSummaryInput.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetId___")]
        public static extern string RecSummaryEncoder_GetId(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to an InputsSummaryList-shaped result; no ownership comes with it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetInputsSummary___")]
        public static extern IntPtr RecSummaryEncoder_GetInputsSummary(HandleRef jarg1);


        /// <summary>
        /// Encryption mode as a raw int, matching the int shape of
        /// ArchiveMetadata_GetEncryptionMode.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetEncryptionMode___")]
        public static extern int RecSummaryEncoder_GetEncryptionMode(HandleRef jarg1);


        /// <summary>
        /// ANSI string return, copied and freed by the marshaler like the other narrow getters.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetEncrytionKeyId___")]
        public static extern string RecSummaryEncoder_GetEncrytionKeyId(HandleRef jarg1);


        /// <summary>
        /// Another ANSI string return; a null native result arrives as null.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetEncoderInfoStr___")]
        public static extern string RecSummaryEncoder_GetEncoderInfoStr(HandleRef jarg1);


        /// <summary>
        /// Returned as a string, so any format check is the caller's.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetServerUUID___")]
        public static extern string RecSummaryEncoder_GetServerUUID(HandleRef jarg1);


        /// <summary>
        /// Timezone as ANSI text, the same shape as ArchiveMetadata_GetTimezone.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummaryEncoder_GetTimezone___")]
        public static extern string RecSummaryEncoder_GetTimezone(HandleRef jarg1);


        /// <summary>
        /// Clears the encoder timeline list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_Clear___")]
        public static extern void EncoderTimelineList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one element passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_Add___")]
        public static extern void EncoderTimelineList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_size___")]
        public static extern uint EncoderTimelineList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_capacity___")]
        public static extern uint EncoderTimelineList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves capacity for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_reserve___")]
        public static extern void EncoderTimelineList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for EncoderTimelineList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_EncoderTimelineList__SWIG_0___")]
        public static extern IntPtr new_EncoderTimelineList__SWIG_0();


        /// <summary>
        /// Constructor from an existing list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_EncoderTimelineList__SWIG_1___")]
        public static extern IntPtr new_EncoderTimelineList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_EncoderTimelineList__SWIG_2___")]
        public static extern IntPtr new_EncoderTimelineList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed element.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_getitemcopy___")]
        public static extern IntPtr EncoderTimelineList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's storage for the indexed element.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_getitem___")]
        public static extern IntPtr EncoderTimelineList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the element at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_setitem___")]
        public static extern void EncoderTimelineList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every element of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_AddRange___")]
        public static extern void EncoderTimelineList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_GetRange___")]
        public static extern IntPtr EncoderTimelineList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one element at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_Insert___")]
        public static extern void EncoderTimelineList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_InsertRange___")]
        public static extern void EncoderTimelineList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the element at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_RemoveAt___")]
        public static extern void EncoderTimelineList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_RemoveRange___")]
        public static extern void EncoderTimelineList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder: repeats the HandleRef element the int number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_Repeat___")]
        public static extern IntPtr EncoderTimelineList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_Reverse__SWIG_0___")]
        public static extern void EncoderTimelineList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_Reverse__SWIG_1___")]
        public static extern void EncoderTimelineList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EncoderTimelineList_SetRange___")]
        public static extern void EncoderTimelineList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the encoder timeline list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_EncoderTimelineList___")]
        public static extern void delete_EncoderTimelineList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a recording summary.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RecSummary___")]
        public static extern IntPtr new_RecSummary();


        /// <summary>
        /// Frees the summary; the pointer from RecSummary_GetEncoderTimeline refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RecSummary___")]
        public static extern void delete_RecSummary(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to an EncoderTimelineList-shaped result with no ownership attached.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecSummary_GetEncoderTimeline___")]
        public static extern IntPtr RecSummary_GetEncoderTimeline(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a database session; OpenDB is called separately.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ArchiveDBSession___")]
        public static extern IntPtr new_ArchiveDBSession();


        /// <summary>
        /// Frees the session; whether an open database is closed first is decided natively, since
        /// nothing here calls CloseDB.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_ArchiveDBSession___")]
        public static extern void delete_ArchiveDBSession(HandleRef jarg1);


        /// <summary>
        /// Takes the path as an ANSI string and returns bool, marshaled by default as a 4-byte
        /// Win32 BOOL where any nonzero value reads as true.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveDBSession_OpenDB___")]
        public static extern bool ArchiveDBSession_OpenDB(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Bool result with the same 4-byte BOOL marshaling as OpenDB.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveDBSession_CloseDB___")]
        public static extern bool ArchiveDBSession_CloseDB(HandleRef jarg1);


        /// <summary>
        /// Read-only bool query with no arguments besides the handle.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveDBSession_IsOpen___")]
        public static extern bool ArchiveDBSession_IsOpen(HandleRef jarg1);


        /// <summary>
        /// Path returned as ANSI, copied and freed by the marshaler.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveDBSession_GetDBPath___")]
        public static extern string ArchiveDBSession_GetDBPath(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a RecSummary-shaped result; ownership is not carried by the IntPtr.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveDBSession_GetRecSummary___")]
        public static extern IntPtr ArchiveDBSession_GetRecSummary(HandleRef jarg1);


        /// <summary>
        /// Same shape as GetRecSummary but a separate export, so the two results are distinct
        /// pointers.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ArchiveDBSession_GetConsolidatedRecSummary___")]
        public static extern IntPtr ArchiveDBSession_GetConsolidatedRecSummary(HandleRef jarg1);


        /// <summary>
        /// Creates the native export listener; callbacks start working only after director_connect.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_IStreamExportSessionListener___")]
        public static extern IntPtr new_IStreamExportSessionListener();


        /// <summary>
        /// Frees the export listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_IStreamExportSessionListener___")]
        public static extern void delete_IStreamExportSessionListener(HandleRef jarg1);


        /// <summary>
        /// Progress as a single 32-bit int, separate from the two-long export named Progess below.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_Progress___")]
        public static extern void IStreamExportSessionListener_Progress(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Handle-only notification with no payload.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_ExportComplete___")]
        public static extern void IStreamExportSessionListener_ExportComplete(HandleRef jarg1);


        /// <summary>
        /// Handle-only notification with no payload.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_ExportStarted___")]
        public static extern void IStreamExportSessionListener_ExportStarted(HandleRef jarg1);


        /// <summary>
        /// Handle-only notification with no payload.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_ExportCancelled___")]
        public static extern void IStreamExportSessionListener_ExportCancelled(HandleRef jarg1);


        /// <summary>
        /// Takes an int, a 64-bit unsigned ulong and a UTF-16 message, the only wide-string
        /// argument among the export listener's callbacks.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_ExportError___")]
        public static extern void IStreamExportSessionListener_ExportError(HandleRef jarg1, int jarg2, ulong jarg3, [MarshalAs(UnmanagedType.LPWStr)] string jarg4);


        /// <summary>
        /// Distinct export from Progress taking two 64-bit longs; both names must be kept exactly
        /// as the native exports spell them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_Progess___")]
        public static extern void IStreamExportSessionListener_Progess(HandleRef jarg1, long jarg2, long jarg3);


        /// <summary>
        /// Hands six delegates to native code, matching in count the six
        /// IStreamExportSessionListener_ callback exports above; they must stay referenced from
        /// managed code for as long as native code may call them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_director_connect___")]
        public static extern void IStreamExportSessionListener_director_connect(HandleRef jarg1, IStreamExportSessionListener.SwigDelegateIStreamExportSessionListener_0 delegate0, IStreamExportSessionListener.SwigDelegateIStreamExportSessionListener_1 delegate1, IStreamExportSessionListener.SwigDelegateIStreamExportSessionListener_2 delegate2, IStreamExportSessionListener.SwigDelegateIStreamExportSessionListener_3 delegate3, IStreamExportSessionListener.SwigDelegateIStreamExportSessionListener_4 delegate4, IStreamExportSessionListener.SwigDelegateIStreamExportSessionListener_5 delegate5);


        /// <summary>
        /// Constructor with an ANSI string, two ints and a trailing ANSI string, first of four
        /// overloads.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StreamExportSession__SWIG_0___")]
        public static extern IntPtr new_StreamExportSession__SWIG_0(string jarg1, int jarg2, int jarg3, string jarg4);


        /// <summary>
        /// SWIG_0 without the trailing string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StreamExportSession__SWIG_1___")]
        public static extern IntPtr new_StreamExportSession__SWIG_1(string jarg1, int jarg2, int jarg3);


        /// <summary>
        /// HandleRef replaces the leading string; the other arguments match SWIG_0.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StreamExportSession__SWIG_2___")]
        public static extern IntPtr new_StreamExportSession__SWIG_2(HandleRef jarg1, int jarg2, int jarg3, string jarg4);


        /// <summary>
        /// HandleRef form without the trailing string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StreamExportSession__SWIG_3___")]
        public static extern IntPtr new_StreamExportSession__SWIG_3(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Frees the export session; listeners registered on it are not unregistered by anything in
        /// this declaration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_StreamExportSession___")]
        public static extern void delete_StreamExportSession(HandleRef jarg1);


        /// <summary>
        /// Two 64-bit longs and an ANSI string, returning a 4-byte BOOL; a false result is the only
        /// failure signal from this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StreamExportSession_StartExport__SWIG_0___")]
        public static extern bool StreamExportSession_StartExport__SWIG_0(HandleRef jarg1, long jarg2, long jarg3, string jarg4);


        /// <summary>
        /// Adds a second ANSI string to the SWIG_0 form; otherwise the same shape and return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StreamExportSession_StartExport__SWIG_1___")]
        public static extern bool StreamExportSession_StartExport__SWIG_1(HandleRef jarg1, long jarg2, long jarg3, string jarg4, string jarg5);


        /// <summary>
        /// Bool result; returning false is left to native code, and this declaration has no other
        /// way to signal failure.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StreamExportSession_CancelExport___")]
        public static extern bool StreamExportSession_CancelExport(HandleRef jarg1);


        /// <summary>
        /// Registers a listener by HandleRef; the listener's wrapper is kept alive only for this
        /// call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StreamExportSession_RegisterListener___")]
        public static extern void StreamExportSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a listener with the same shape as RegisterListener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StreamExportSession_UnregisterListener___")]
        public static extern void StreamExportSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Constructor taking an ANSI string, two ints and three more ANSI strings, the longest of
        /// the four overloads.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_TranscodedStreamExportSession__SWIG_0___")]
        public static extern IntPtr new_TranscodedStreamExportSession__SWIG_0(string jarg1, int jarg2, int jarg3, string jarg4, string jarg5, string jarg6);


        /// <summary>
        /// SWIG_0 without its last string argument.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_TranscodedStreamExportSession__SWIG_1___")]
        public static extern IntPtr new_TranscodedStreamExportSession__SWIG_1(string jarg1, int jarg2, int jarg3, string jarg4, string jarg5);


        /// <summary>
        /// HandleRef replaces the leading string of SWIG_0; the three trailing strings stay.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_TranscodedStreamExportSession__SWIG_2___")]
        public static extern IntPtr new_TranscodedStreamExportSession__SWIG_2(HandleRef jarg1, int jarg2, int jarg3, string jarg4, string jarg5, string jarg6);


        /// <summary>
        /// HandleRef form with two trailing strings instead of three.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_TranscodedStreamExportSession__SWIG_3___")]
        public static extern IntPtr new_TranscodedStreamExportSession__SWIG_3(HandleRef jarg1, int jarg2, int jarg3, string jarg4, string jarg5);


        /// <summary>
        /// Frees the transcoding export session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_TranscodedStreamExportSession___")]
        public static extern void delete_TranscodedStreamExportSession(HandleRef jarg1);


        /// <summary>
        /// Same shape as StreamExportSession_StartExport__SWIG_0: two longs, one ANSI string, bool
        /// result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_StartExport__SWIG_0___")]
        public static extern bool TranscodedStreamExportSession_StartExport__SWIG_0(HandleRef jarg1, long jarg2, long jarg3, string jarg4);


        /// <summary>
        /// Adds a second ANSI string, matching StreamExportSession_StartExport__SWIG_1.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_StartExport__SWIG_1___")]
        public static extern bool TranscodedStreamExportSession_StartExport__SWIG_1(HandleRef jarg1, long jarg2, long jarg3, string jarg4, string jarg5);


        /// <summary>
        /// Bool result marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_CancelExport___")]
        public static extern bool TranscodedStreamExportSession_CancelExport(HandleRef jarg1);


        /// <summary>
        /// Registers a listener by HandleRef for the transcoding session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_RegisterListener___")]
        public static extern void TranscodedStreamExportSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a listener from the transcoding session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_UnregisterListener___")]
        public static extern void TranscodedStreamExportSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Takes two longs and returns a long, so the byte figure can exceed int range, for example
        /// 5,000,000,000.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_GetRecordingLengthInBytes___")]
        public static extern long TranscodedStreamExportSession_GetRecordingLengthInBytes(HandleRef jarg1, long jarg2, long jarg3);


        /// <summary>
        /// Clears the native list of longs.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Clear___")]
        public static extern void LongList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends a long passed by value, so no HandleRef is needed for the element.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Add___")]
        public static extern void LongList_Add(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_size___")]
        public static extern uint LongList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_capacity___")]
        public static extern uint LongList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_reserve___")]
        public static extern void LongList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for LongList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LongList__SWIG_0___")]
        public static extern IntPtr new_LongList__SWIG_0();


        /// <summary>
        /// Constructor from another LongList passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LongList__SWIG_1___")]
        public static extern IntPtr new_LongList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LongList__SWIG_2___")]
        public static extern IntPtr new_LongList__SWIG_2(int jarg1);


        /// <summary>
        /// Returns the element by value as a long, so unlike the object lists there is no pointer
        /// to own.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_getitemcopy___")]
        public static extern long LongList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Also returns a plain long; for a value type the copy and non-copy exports give the same
        /// result to managed code.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_getitem___")]
        public static extern long LongList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Writes a long at the int index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_setitem___")]
        public static extern void LongList_setitem(HandleRef jarg1, int jarg2, long jarg3);


        /// <summary>
        /// Appends every long from the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_AddRange___")]
        public static extern void LongList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_GetRange___")]
        public static extern IntPtr LongList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts a long value at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Insert___")]
        public static extern void LongList_Insert(HandleRef jarg1, int jarg2, long jarg3);


        /// <summary>
        /// Inserts another list's longs at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_InsertRange___")]
        public static extern void LongList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the long at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_RemoveAt___")]
        public static extern void LongList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_RemoveRange___")]
        public static extern void LongList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder taking the long to repeat and a count, with no list handle, returning a
        /// new list pointer; for example 7 and 3 would describe the list 7, 7, 7.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Repeat___")]
        public static extern IntPtr LongList_Repeat(long jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Reverse__SWIG_0___")]
        public static extern void LongList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Reverse__SWIG_1___")]
        public static extern void LongList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_SetRange___")]
        public static extern void LongList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Membership test returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Contains___")]
        public static extern bool LongList_Contains(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Index of the first matching long, as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_IndexOf___")]
        public static extern int LongList_IndexOf(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Index of the last matching long; with the list 4, 9, 4, IndexOf(4) and LastIndexOf(4)
        /// differ under List conventions.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_LastIndexOf___")]
        public static extern int LongList_LastIndexOf(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Removes one matching long and returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LongList_Remove___")]
        public static extern bool LongList_Remove(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Frees the list of longs.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_LongList___")]
        public static extern void delete_LongList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a validation result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkValidationResult___")]
        public static extern IntPtr new_WatermarkValidationResult();


        /// <summary>
        /// Frees the validation result; the pointer from GetFailedFrames refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WatermarkValidationResult___")]
        public static extern void delete_WatermarkValidationResult(HandleRef jarg1);


        /// <summary>
        /// Result as a raw int with no enum attached here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationResult_GetResult___")]
        public static extern int WatermarkValidationResult_GetResult(HandleRef jarg1);


        /// <summary>
        /// Raw pointer with no length; the count comes from
        /// WatermarkValidationResult_GetNumberOfFailedFrames.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationResult_GetFailedFrames___")]
        public static extern IntPtr WatermarkValidationResult_GetFailedFrames(HandleRef jarg1);


        /// <summary>
        /// Count as a 32-bit int, the length to pair with the GetFailedFrames pointer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationResult_GetNumberOfFailedFrames___")]
        public static extern int WatermarkValidationResult_GetNumberOfFailedFrames(HandleRef jarg1);


        /// <summary>
        /// Encryption mode as a raw int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationResult_GetReportedEncryptionMode___")]
        public static extern int WatermarkValidationResult_GetReportedEncryptionMode(HandleRef jarg1);


        /// <summary>
        /// Parameterless entry constructor; the filename can be set later with SetFilename.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkValidationEntry__SWIG_0___")]
        public static extern IntPtr new_WatermarkValidationEntry__SWIG_0();


        /// <summary>
        /// Constructor taking one ANSI string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkValidationEntry__SWIG_1___")]
        public static extern IntPtr new_WatermarkValidationEntry__SWIG_1(string jarg1);


        /// <summary>
        /// Frees the entry; the result pointer from its GetResult refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WatermarkValidationEntry___")]
        public static extern void delete_WatermarkValidationEntry(HandleRef jarg1);


        /// <summary>
        /// Filename passed as ANSI text, so characters outside the code page are replaced before
        /// native code sees them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationEntry_SetFilename___")]
        public static extern void WatermarkValidationEntry_SetFilename(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Raw pointer to a result object with no ownership attached.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationEntry_GetResult___")]
        public static extern IntPtr WatermarkValidationEntry_GetResult(HandleRef jarg1);


        /// <summary>
        /// Filename read back as an ANSI string; a name that lost characters through SetFilename's
        /// conversion comes back in that converted form.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationEntry_GetFileName___")]
        public static extern string WatermarkValidationEntry_GetFileName(HandleRef jarg1);


        /// <summary>
        /// Password passed as ANSI text; the managed string itself is left unchanged and is not
        /// cleared by this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationEntry_SetPassword___")]
        public static extern void WatermarkValidationEntry_SetPassword(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Encryption mode passed as a raw int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationEntry_SetEncrptionMode___")]
        public static extern void WatermarkValidationEntry_SetEncrptionMode(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Creates the native validation listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_IWatermarkValidationListener___")]
        public static extern IntPtr new_IWatermarkValidationListener();


        /// <summary>
        /// Frees the validation listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_IWatermarkValidationListener___")]
        public static extern void delete_IWatermarkValidationListener(HandleRef jarg1);


        /// <summary>
        /// Two ints and an object passed by HandleRef, all passed straight to the native listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IWatermarkValidationListener_Progress___")]
        public static extern void IWatermarkValidationListener_Progress(HandleRef jarg1, int jarg2, int jarg3, HandleRef jarg4);


        /// <summary>
        /// Single int state argument.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IWatermarkValidationListener_StateNotification___")]
        public static extern void IWatermarkValidationListener_StateNotification(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Hands two delegates to native code, the same count as the two callback exports above;
        /// they must stay referenced while native code may call them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IWatermarkValidationListener_director_connect___")]
        public static extern void IWatermarkValidationListener_director_connect(HandleRef jarg1, IWatermarkValidationListener.SwigDelegateIWatermarkValidationListener_0 delegate0, IWatermarkValidationListener.SwigDelegateIWatermarkValidationListener_1 delegate1);


        /// <summary>
        /// Clears the entry list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_Clear___")]
        public static extern void WatermarkEntryList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one entry passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_Add___")]
        public static extern void WatermarkEntryList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_size___")]
        public static extern uint WatermarkEntryList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_capacity___")]
        public static extern uint WatermarkEntryList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_reserve___")]
        public static extern void WatermarkEntryList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for WatermarkEntryList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkEntryList__SWIG_0___")]
        public static extern IntPtr new_WatermarkEntryList__SWIG_0();


        /// <summary>
        /// Constructor from another entry list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkEntryList__SWIG_1___")]
        public static extern IntPtr new_WatermarkEntryList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkEntryList__SWIG_2___")]
        public static extern IntPtr new_WatermarkEntryList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed entry.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_getitemcopy___")]
        public static extern IntPtr WatermarkEntryList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's own storage for the indexed entry.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_getitem___")]
        public static extern IntPtr WatermarkEntryList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the entry at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_setitem___")]
        public static extern void WatermarkEntryList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every entry of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_AddRange___")]
        public static extern void WatermarkEntryList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_GetRange___")]
        public static extern IntPtr WatermarkEntryList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one entry at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_Insert___")]
        public static extern void WatermarkEntryList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_InsertRange___")]
        public static extern void WatermarkEntryList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the entry at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_RemoveAt___")]
        public static extern void WatermarkEntryList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_RemoveRange___")]
        public static extern void WatermarkEntryList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given entry the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_Repeat___")]
        public static extern IntPtr WatermarkEntryList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_Reverse__SWIG_0___")]
        public static extern void WatermarkEntryList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_Reverse__SWIG_1___")]
        public static extern void WatermarkEntryList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkEntryList_SetRange___")]
        public static extern void WatermarkEntryList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the entry list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WatermarkEntryList___")]
        public static extern void delete_WatermarkEntryList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a validation session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WatermarkValidationSession___")]
        public static extern IntPtr new_WatermarkValidationSession();


        /// <summary>
        /// Frees the validation session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WatermarkValidationSession___")]
        public static extern void delete_WatermarkValidationSession(HandleRef jarg1);


        /// <summary>
        /// Bool result; entries are added through AddEntry before this call in the order the two
        /// exports imply.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_StartValidation___")]
        public static extern bool WatermarkValidationSession_StartValidation(HandleRef jarg1);


        /// <summary>
        /// Bool result marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_CancelValidation___")]
        public static extern bool WatermarkValidationSession_CancelValidation(HandleRef jarg1);


        /// <summary>
        /// Two HandleRef arguments and a bool result; SWIG_1 has the same managed signature, so the
        /// two exports differ only in which native overload they reach.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_AddEntry__SWIG_0___")]
        public static extern bool WatermarkValidationSession_AddEntry__SWIG_0(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Same managed signature as SWIG_0 but a separate export; a caller must choose by the
        /// native type of the second argument.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_AddEntry__SWIG_1___")]
        public static extern bool WatermarkValidationSession_AddEntry__SWIG_1(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Takes a bool flag and returns a raw pointer to the results.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_GetResults__SWIG_0___")]
        public static extern IntPtr WatermarkValidationSession_GetResults__SWIG_0(HandleRef jarg1, bool jarg2);


        /// <summary>
        /// GetResults without the bool, so native code supplies that argument's value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_GetResults__SWIG_1___")]
        public static extern IntPtr WatermarkValidationSession_GetResults__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Count of completed entries as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_GetEntriesCompleted___")]
        public static extern int WatermarkValidationSession_GetEntriesCompleted(HandleRef jarg1);


        /// <summary>
        /// Session state as a raw int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_GetSessionState___")]
        public static extern int WatermarkValidationSession_GetSessionState(HandleRef jarg1);


        /// <summary>
        /// Registers a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_RegisterListener___")]
        public static extern void WatermarkValidationSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WatermarkValidationSession_UnregisterListener___")]
        public static extern void WatermarkValidationSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);





        /// <summary>
        /// Constructor taking two ANSI strings; there are no overloads for this type.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RecordingSession___")]
        public static extern IntPtr new_RecordingSession(string jarg1, string jarg2);


        /// <summary>
        /// Frees the recording session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RecordingSession___")]
        public static extern void delete_RecordingSession(HandleRef jarg1);


        /// <summary>
        /// Bool result; false is the only failure signal this call returns.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_StartRecording___")]
        public static extern bool RecordingSession_StartRecording(HandleRef jarg1);


        /// <summary>
        /// Bool result marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_StopRecording___")]
        public static extern bool RecordingSession_StopRecording(HandleRef jarg1);


        /// <summary>
        /// Registers a listener by HandleRef; the listener's wrapper is kept alive only for this
        /// call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_RegisterListener___")]
        public static extern void RecordingSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_UnregisterListener___")]
        public static extern void RecordingSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Passes an audio frame by HandleRef; the frame wrapper is protected from collection only
        /// until the call returns.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_PushAudioFrame___")]
        public static extern void RecordingSession_PushAudioFrame(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Passes a video frame by HandleRef with the same lifetime rule as PushAudioFrame.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_PushVideoFrame___")]
        public static extern void RecordingSession_PushVideoFrame(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Passes a GPS frame by HandleRef; all three push calls return void, so rejected frames
        /// cannot be seen here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RecordingSession_PushGPSFrame___")]
        public static extern void RecordingSession_PushGPSFrame(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Creates the native recording listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_IRecordingListener___")]
        public static extern IntPtr new_IRecordingListener();


        /// <summary>
        /// Frees the recording listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_IRecordingListener___")]
        public static extern void delete_IRecordingListener(HandleRef jarg1);


        /// <summary>
        /// Handle-only notification.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IRecordingListener_RecordingStopped___")]
        public static extern void IRecordingListener_RecordingStopped(HandleRef jarg1);


        /// <summary>
        /// Handle-only notification.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IRecordingListener_RecordingStarted___")]
        public static extern void IRecordingListener_RecordingStarted(HandleRef jarg1);


        /// <summary>
        /// Reason passed as one ANSI string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IRecordingListener_RecordingFailed___")]
        public static extern void IRecordingListener_RecordingFailed(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Hands three delegates to native code, matching the three callback exports above; they
        /// must stay referenced while native code may call them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IRecordingListener_director_connect___")]
        public static extern void IRecordingListener_director_connect(HandleRef jarg1, IRecordingListener.SwigDelegateIRecordingListener_0 delegate0, IRecordingListener.SwigDelegateIRecordingListener_1 delegate1, IRecordingListener.SwigDelegateIRecordingListener_2 delegate2);


        /// <summary>
        /// Parameterless GPS frame constructor.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_GPSFrame__SWIG_0___")]
        public static extern IntPtr new_GPSFrame__SWIG_0();


        /// <summary>
        /// Frees the GPS frame.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_GPSFrame___")]
        public static extern void delete_GPSFrame(HandleRef jarg1);


        /// <summary>
        /// Takes a 64-bit double; no range check such as -90 to 90 is applied here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_GPSFrame_SetLat___")]
        public static extern void GPSFrame_SetLat(HandleRef jarg1, double jarg2);


        /// <summary>
        /// Returns the stored 64-bit double.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_GPSFrame_GetLat___")]
        public static extern double GPSFrame_GetLat(HandleRef jarg1);


        /// <summary>
        /// Takes a 64-bit double; no range check such as -180 to 180 is applied here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_GPSFrame_SetLon___")]
        public static extern void GPSFrame_SetLon(HandleRef jarg1, double jarg2);


        /// <summary>
        /// Returns the stored 64-bit double.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_GPSFrame_GetLon___")]
        public static extern double GPSFrame_GetLon(HandleRef jarg1);


        /// <summary>
        /// Constructor from an existing GPS frame by HandleRef, returning a separate pointer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_GPSFrame__SWIG_1___")]
        public static extern IntPtr new_GPSFrame__SWIG_1(HandleRef jarg1);





        /// <summary>
        /// First of three constructor overloads, each taking UTF-16 strings and a bool; the bool is
        /// marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RTSPStreamingSession__SWIG_0___")]
        public static extern IntPtr new_RTSPStreamingSession__SWIG_0([MarshalAs(UnmanagedType.LPWStr)] string jarg1, bool jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3, [MarshalAs(UnmanagedType.LPWStr)] string jarg4);


        /// <summary>
        /// SWIG_0 without the last wide string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RTSPStreamingSession__SWIG_1___")]
        public static extern IntPtr new_RTSPStreamingSession__SWIG_1([MarshalAs(UnmanagedType.LPWStr)] string jarg1, bool jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3);


        /// <summary>
        /// Only the first wide string and the bool; native code supplies the two omitted strings.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RTSPStreamingSession__SWIG_2___")]
        public static extern IntPtr new_RTSPStreamingSession__SWIG_2([MarshalAs(UnmanagedType.LPWStr)] string jarg1, bool jarg2);


        /// <summary>
        /// Frees the streaming session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RTSPStreamingSession___")]
        public static extern void delete_RTSPStreamingSession(HandleRef jarg1);


        /// <summary>
        /// Void start call; a failure here cannot be seen from the return value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_StartPlayback___")]
        public static extern void RTSPStreamingSession_StartPlayback(HandleRef jarg1);


        /// <summary>
        /// Void stop call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_StopPlayback___")]
        public static extern void RTSPStreamingSession_StopPlayback(HandleRef jarg1);


        /// <summary>
        /// Registers a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_RegisterListener___")]
        public static extern void RTSPStreamingSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_UnregisterListener___")]
        public static extern void RTSPStreamingSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a raw pointer; IntPtr gives no type or ownership information about it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_GetSurface___")]
        public static extern IntPtr RTSPStreamingSession_GetSurface(HandleRef jarg1);


        /// <summary>
        /// Handle-only call with a void return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_EndRendering___")]
        public static extern void RTSPStreamingSession_EndRendering(HandleRef jarg1);


        /// <summary>
        /// Width and height as ints with a bool result, unlike PlaybackSession_SetDisplaySize,
        /// which returns void.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_SetDisplaySize___")]
        public static extern bool RTSPStreamingSession_SetDisplaySize(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Takes a bool marshaled as a 4-byte BOOL: nonzero enables, zero disables.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RTSPStreamingSession_EnableAudio___")]
        public static extern void RTSPStreamingSession_EnableAudio(HandleRef jarg1, bool jarg2);


        /// <summary>
        /// Parameterless event constructor.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SSEEvent__SWIG_0___")]
        public static extern IntPtr new_SSEEvent__SWIG_0();


        /// <summary>
        /// Constructor taking two UTF-16 strings, stored as first and second.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SSEEvent__SWIG_1___")]
        public static extern IntPtr new_SSEEvent__SWIG_1([MarshalAs(UnmanagedType.LPWStr)] string jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Constructor from an existing event by HandleRef, returning a separate pointer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SSEEvent__SWIG_2___")]
        public static extern IntPtr new_SSEEvent__SWIG_2(HandleRef jarg1);


        /// <summary>
        /// Writes the first string as UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEvent_first_set___")]
        public static extern void SSEEvent_first_set(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Reads the first string; the return MarshalAs makes the marshaler read UTF-16 and then
        /// free the native buffer with CoTaskMemFree.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEvent_first_get___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SSEEvent_first_get(HandleRef jarg1);


        /// <summary>
        /// Writes the second string as UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEvent_second_set___")]
        public static extern void SSEEvent_second_set(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Reads the second string with the same wide return marshaling as first_get.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEvent_second_get___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SSEEvent_second_get(HandleRef jarg1);


        /// <summary>
        /// Frees the event.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_SSEEvent___")]
        public static extern void delete_SSEEvent(HandleRef jarg1);


        /// <summary>
        /// Empty constructor for the keyed event list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SSEEventList__SWIG_0___")]
        public static extern IntPtr new_SSEEventList__SWIG_0();


        /// <summary>
        /// Constructor from another event list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SSEEventList__SWIG_1___")]
        public static extern IntPtr new_SSEEventList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Entry count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_size___")]
        public static extern uint SSEEventList_size(HandleRef jarg1);


        /// <summary>
        /// Emptiness test returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_empty___")]
        public static extern bool SSEEventList_empty(HandleRef jarg1);


        /// <summary>
        /// Removes every entry.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_Clear___")]
        public static extern void SSEEventList_Clear(HandleRef jarg1);


        /// <summary>
        /// Looks up a value by UTF-16 key and returns it as UTF-16; a missing key is handled
        /// natively, since nothing here checks ContainsKey first.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_getitem___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SSEEventList_getitem(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Stores a UTF-16 value under a UTF-16 key.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_setitem___")]
        public static extern void SSEEventList_setitem(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3);


        /// <summary>
        /// Key test returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_ContainsKey___")]
        public static extern bool SSEEventList_ContainsKey(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Adds a key and value, both UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_Add___")]
        public static extern void SSEEventList_Add(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3);


        /// <summary>
        /// Removes by key and returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_Remove___")]
        public static extern bool SSEEventList_Remove(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Returns an iterator pointer; it must be passed to get_next_key and finally to
        /// destroy_iterator on the same list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_create_iterator_begin___")]
        public static extern IntPtr SSEEventList_create_iterator_begin(HandleRef jarg1);


        /// <summary>
        /// Takes the list and an iterator pointer, returns the next key as UTF-16; the raw IntPtr
        /// iterator is not protected by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_get_next_key___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SSEEventList_get_next_key(HandleRef jarg1, IntPtr jarg2);


        /// <summary>
        /// Releases the iterator from create_iterator_begin; calling get_next_key with it
        /// afterwards would use a freed iterator.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEEventList_destroy_iterator___")]
        public static extern void SSEEventList_destroy_iterator(HandleRef jarg1, IntPtr jarg2);


        /// <summary>
        /// Frees the event list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_SSEEventList___")]
        public static extern void delete_SSEEventList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for event data.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SSEData___")]
        public static extern IntPtr new_SSEData();


        /// <summary>
        /// Frees the event data; the pointer from SSEData_GetEvents refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_SSEData___")]
        public static extern void delete_SSEData(HandleRef jarg1);


        /// <summary>
        /// Event type returned as UTF-16 text.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEData_GetEventType___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SSEData_GetEventType(HandleRef jarg1);


        /// <summary>
        /// Timestamp as a 64-bit signed long.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEData_GetTimestamp___")]
        public static extern long SSEData_GetTimestamp(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to an SSEEventList-shaped result without ownership.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEData_GetEvents___")]
        public static extern IntPtr SSEData_GetEvents(HandleRef jarg1);


        /// <summary>
        /// Display text returned as UTF-16, copied and freed by the marshaler.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SSEData_GetDisplayString___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SSEData_GetDisplayString(HandleRef jarg1);


        /// <summary>
        /// Creates the native event controller listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_IEventControllerListener___")]
        public static extern IntPtr new_IEventControllerListener();


        /// <summary>
        /// Frees the event controller listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_IEventControllerListener___")]
        public static extern void delete_IEventControllerListener(HandleRef jarg1);


        /// <summary>
        /// State as a single int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IEventControllerListener_OnStateChanged___")]
        public static extern void IEventControllerListener_OnStateChanged(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Event object passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IEventControllerListener_OnEventReceived___")]
        public static extern void IEventControllerListener_OnEventReceived(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Hands two delegates to native code, matching the two callback exports above; they must
        /// stay referenced while native code may call them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IEventControllerListener_director_connect___")]
        public static extern void IEventControllerListener_director_connect(HandleRef jarg1, IEventControllerListener.SwigDelegateIEventControllerListener_0 delegate0, IEventControllerListener.SwigDelegateIEventControllerListener_1 delegate1);


        /// <summary>
        /// Parameterless constructor for the event controller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_EventController___")]
        public static extern IntPtr new_EventController();


        /// <summary>
        /// Frees the event controller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_EventController___")]
        public static extern void delete_EventController(HandleRef jarg1);


        /// <summary>
        /// Unlike most RegisterListener exports, which return void, this one returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EventController_RegisterListener___")]
        public static extern bool EventController_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a 4-byte BOOL, matching EventController_RegisterListener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EventController_UnregisterListener___")]
        public static extern bool EventController_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Bool result; no stream parameters are passed, so any configuration comes from the
        /// controller object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EventController_RequestOpenEventStream___")]
        public static extern bool EventController_RequestOpenEventStream(HandleRef jarg1);


        /// <summary>
        /// Bool result marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_EventController_RequestCloseEventStream___")]
        public static extern bool EventController_RequestCloseEventStream(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor; Login is a separate call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerSession___")]
        public static extern IntPtr new_LocalViewerSession();


        /// <summary>
        /// Frees the viewer session; the controller pointers from GetPTZController and
        /// GetPTZPresetController refer into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_LocalViewerSession___")]
        public static extern void delete_LocalViewerSession(HandleRef jarg1);


        /// <summary>
        /// Two UTF-16 strings and a bool flag, returning a 4-byte BOOL; the managed strings are not
        /// cleared by the call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_Login___")]
        public static extern bool LocalViewerSession_Login(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3, bool jarg4);


        /// <summary>
        /// Bool result marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_Logout___")]
        public static extern bool LocalViewerSession_Logout(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a PTZController-shaped result; no ownership comes with it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_GetPTZController___")]
        public static extern IntPtr LocalViewerSession_GetPTZController(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a Capabilities-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_GetCapabilities___")]
        public static extern IntPtr LocalViewerSession_GetCapabilities(HandleRef jarg1);


        /// <summary>
        /// Error as a raw int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_GetSessionError___")]
        public static extern int LocalViewerSession_GetSessionError(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a PTZPresetController-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_GetPTZPresetController___")]
        public static extern IntPtr LocalViewerSession_GetPTZPresetController(HandleRef jarg1);


        /// <summary>
        /// State as a raw int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_GetSessionState___")]
        public static extern int LocalViewerSession_GetSessionState(HandleRef jarg1);


        /// <summary>
        /// Registers a session listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_RegisterListener___")]
        public static extern void LocalViewerSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a session listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_UnregisterListener___")]
        public static extern void LocalViewerSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Separate registration export for event listeners, distinct from RegisterListener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_RegisterEventListener___")]
        public static extern void LocalViewerSession_RegisterEventListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters an event listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerSession_UnregisterEventListener___")]
        public static extern void LocalViewerSession_UnregisterEventListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Parameterless constructor for a PTZ controller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZController___")]
        public static extern IntPtr new_PTZController();


        /// <summary>
        /// Frees the PTZ controller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZController___")]
        public static extern void delete_PTZController(HandleRef jarg1);


        /// <summary>
        /// Takes an int speed; no range is enforced here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_SetSpeed___")]
        public static extern void PTZController_SetSpeed(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Returns the stored int speed.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_GetSpeed___")]
        public static extern int PTZController_GetSpeed(HandleRef jarg1);


        /// <summary>
        /// Takes an int input number.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_SetInput___")]
        public static extern void PTZController_SetInput(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Returns the stored int input number.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_GetInput___")]
        public static extern int PTZController_GetInput(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_TiltUp___")]
        public static extern bool PTZController_TiltUp(HandleRef jarg1);


        /// <summary>
        /// Same handle-only, bool-returning shape as TiltUp.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_TiltDown___")]
        public static extern bool PTZController_TiltDown(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_PanLeft___")]
        public static extern bool PTZController_PanLeft(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_PanRight___")]
        public static extern bool PTZController_PanRight(HandleRef jarg1);


        /// <summary>
        /// Bool result with the handle as its only argument.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_SetZoomSpeed___")]
        public static extern bool PTZController_SetZoomSpeed(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ZoomTele___")]
        public static extern bool PTZController_ZoomTele(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ZoomWide___")]
        public static extern bool PTZController_ZoomWide(HandleRef jarg1);


        /// <summary>
        /// Bool result with the handle as its only argument.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_SetFocusSpeed___")]
        public static extern bool PTZController_SetFocusSpeed(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_FocusNear___")]
        public static extern bool PTZController_FocusNear(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_FocusFar___")]
        public static extern bool PTZController_FocusFar(HandleRef jarg1);


        /// <summary>
        /// Toggle command with a bool result; the state after toggling is not returned.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ToggleAutoFocus___")]
        public static extern bool PTZController_ToggleAutoFocus(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_IrisOpen___")]
        public static extern bool PTZController_IrisOpen(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_IrisClose___")]
        public static extern bool PTZController_IrisClose(HandleRef jarg1);


        /// <summary>
        /// Toggle with a bool result; the resulting on or off state is not returned.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ToggleAutoIris___")]
        public static extern bool PTZController_ToggleAutoIris(HandleRef jarg1);


        /// <summary>
        /// Toggle with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ToggleBacklight___")]
        public static extern bool PTZController_ToggleBacklight(HandleRef jarg1);


        /// <summary>
        /// Handle-only command with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_Stop___")]
        public static extern bool PTZController_Stop(HandleRef jarg1);


        /// <summary>
        /// Takes a command object by HandleRef plus a bool flag and returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_PerformCustomCommand___")]
        public static extern bool PTZController_PerformCustomCommand(HandleRef jarg1, HandleRef jarg2, bool jarg3);


        /// <summary>
        /// Aux number as an unsigned byte, so only 0 to 255 can be passed, plus a bool flag.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ToggleAux__SWIG_0___")]
        public static extern bool PTZController_ToggleAux__SWIG_0(HandleRef jarg1, byte jarg2, bool jarg3);


        /// <summary>
        /// Byte-only form of ToggleAux; native code supplies the omitted bool.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_ToggleAux__SWIG_1___")]
        public static extern bool PTZController_ToggleAux__SWIG_1(HandleRef jarg1, byte jarg2);


        /// <summary>
        /// Preset number as a 32-bit uint, so negative values cannot be expressed.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_GoToPreset___")]
        public static extern bool PTZController_GoToPreset(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Preset number as a uint with a bool result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZController_SetPreset___")]
        public static extern bool PTZController_SetPreset(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Parameterless constructor for preset information.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetInfo__SWIG_0___")]
        public static extern IntPtr new_PTZPresetInfo__SWIG_0();


        /// <summary>
        /// Constructor taking an int and a UTF-16 name.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetInfo__SWIG_1___")]
        public static extern IntPtr new_PTZPresetInfo__SWIG_1(int jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfo_id_set___")]
        public static extern void PTZPresetInfo_id_set(HandleRef jarg1, int jarg2);


        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfo_id_get___")]
        public static extern int PTZPresetInfo_id_get(HandleRef jarg1);


        /// <summary>
        /// Writes the name as UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfo_name_set___")]
        public static extern void PTZPresetInfo_name_set(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Reads the name as UTF-16; the marshaler copies it and frees the native buffer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfo_name_get___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string PTZPresetInfo_name_get(HandleRef jarg1);


        /// <summary>
        /// Frees the preset information.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZPresetInfo___")]
        public static extern void delete_PTZPresetInfo(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a custom command.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZCustomCommand__SWIG_0___")]
        public static extern IntPtr new_PTZCustomCommand__SWIG_0();


        /// <summary>
        /// Constructor taking a UTF-16 description and an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZCustomCommand__SWIG_1___")]
        public static extern IntPtr new_PTZCustomCommand__SWIG_1([MarshalAs(UnmanagedType.LPWStr)] string jarg1, int jarg2);


        /// <summary>
        /// Adds a second int to the SWIG_1 form.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZCustomCommand__SWIG_2___")]
        public static extern IntPtr new_PTZCustomCommand__SWIG_2([MarshalAs(UnmanagedType.LPWStr)] string jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Writes the description as UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommand_description_set___")]
        public static extern void PTZCustomCommand_description_set(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Reads the description as UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommand_description_get___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string PTZCustomCommand_description_get(HandleRef jarg1);


        /// <summary>
        /// Writes the command as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommand_command_set___")]
        public static extern void PTZCustomCommand_command_set(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reads the int command.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommand_command_get___")]
        public static extern int PTZCustomCommand_command_get(HandleRef jarg1);


        /// <summary>
        /// Writes the type as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommand_type_set___")]
        public static extern void PTZCustomCommand_type_set(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reads the int type.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommand_type_get___")]
        public static extern int PTZCustomCommand_type_get(HandleRef jarg1);


        /// <summary>
        /// Frees the custom command.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZCustomCommand___")]
        public static extern void delete_PTZCustomCommand(HandleRef jarg1);


        /// <summary>
        /// Creates the native stream playback listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_IStreamPlaybackListener___")]
        public static extern IntPtr new_IStreamPlaybackListener();


        /// <summary>
        /// Frees the stream playback listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_IStreamPlaybackListener___")]
        public static extern void delete_IStreamPlaybackListener(HandleRef jarg1);


        /// <summary>
        /// Listener and frame both passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_FrameReceived___")]
        public static extern void IStreamPlaybackListener_FrameReceived(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// State passed as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_StreamStateChanged___")]
        public static extern void IStreamPlaybackListener_StreamStateChanged(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Listener and audio object both passed by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_AudioReceived___")]
        public static extern void IStreamPlaybackListener_AudioReceived(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Int code plus an ANSI message, unlike the export listener's ExportError, which takes
        /// UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_ErrorReceived___")]
        public static extern void IStreamPlaybackListener_ErrorReceived(HandleRef jarg1, int jarg2, string jarg3);


        /// <summary>
        /// Two 64-bit doubles passed by value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_StreamValuesChanged___")]
        public static extern void IStreamPlaybackListener_StreamValuesChanged(HandleRef jarg1, double jarg2, double jarg3);


        /// <summary>
        /// Two bools, each marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_StreamCapabilitiesChanged___")]
        public static extern void IStreamPlaybackListener_StreamCapabilitiesChanged(HandleRef jarg1, bool jarg2, bool jarg3);


        /// <summary>
        /// Hands six delegates to native code, the same count as the six callback exports above;
        /// they must stay referenced while native code may call them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_IStreamPlaybackListener_director_connect___")]
        public static extern void IStreamPlaybackListener_director_connect(HandleRef jarg1, IStreamPlaybackListener.SwigDelegateIStreamPlaybackListener_0 delegate0, IStreamPlaybackListener.SwigDelegateIStreamPlaybackListener_1 delegate1, IStreamPlaybackListener.SwigDelegateIStreamPlaybackListener_2 delegate2, IStreamPlaybackListener.SwigDelegateIStreamPlaybackListener_3 delegate3, IStreamPlaybackListener.SwigDelegateIStreamPlaybackListener_4 delegate4, IStreamPlaybackListener.SwigDelegateIStreamPlaybackListener_5 delegate5);


        /// <summary>
        /// Creates the native viewer session listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ILocalViewerSessionListener___")]
        public static extern IntPtr new_ILocalViewerSessionListener();


        /// <summary>
        /// Frees the viewer session listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_ILocalViewerSessionListener___")]
        public static extern void delete_ILocalViewerSessionListener(HandleRef jarg1);


        /// <summary>
        /// Two ints passed by value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ILocalViewerSessionListener_StateChanged___")]
        public static extern void ILocalViewerSessionListener_StateChanged(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Hands a single delegate, the only callback this listener has; it must stay referenced
        /// while native code may call it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ILocalViewerSessionListener_director_connect___")]
        public static extern void ILocalViewerSessionListener_director_connect(HandleRef jarg1, ILocalViewerSessionListener.SwigDelegateILocalViewerSessionListener_0 delegate0);


        /// <summary>
        /// Parameterless constructor for a web endpoint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WebEndpoint___")]
        public static extern IntPtr new_WebEndpoint();


        /// <summary>
        /// Frees the web endpoint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WebEndpoint___")]
        public static extern void delete_WebEndpoint(HandleRef jarg1);


        /// <summary>
        /// Name as UTF-16 text.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebEndpoint_name___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string WebEndpoint_name(HandleRef jarg1);


        /// <summary>
        /// Endpoint text as UTF-16; no URI parsing happens here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebEndpoint_webEndpoint___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string WebEndpoint_webEndpoint(HandleRef jarg1);


        /// <summary>
        /// Flag query returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebEndpoint_IsAppendLoginSet___")]
        public static extern bool WebEndpoint_IsAppendLoginSet(HandleRef jarg1);


        /// <summary>
        /// Flag query returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebEndpoint_IsReplaceURLAddrSet___")]
        public static extern bool WebEndpoint_IsReplaceURLAddrSet(HandleRef jarg1);


        /// <summary>
        /// Clears the endpoint list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_Clear___")]
        public static extern void WebCapabilitiesEndpointList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one endpoint by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_Add___")]
        public static extern void WebCapabilitiesEndpointList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_size___")]
        public static extern uint WebCapabilitiesEndpointList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_capacity___")]
        public static extern uint WebCapabilitiesEndpointList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_reserve___")]
        public static extern void WebCapabilitiesEndpointList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for WebCapabilitiesEndpointList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WebCapabilitiesEndpointList__SWIG_0___")]
        public static extern IntPtr new_WebCapabilitiesEndpointList__SWIG_0();


        /// <summary>
        /// Constructor from another list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WebCapabilitiesEndpointList__SWIG_1___")]
        public static extern IntPtr new_WebCapabilitiesEndpointList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WebCapabilitiesEndpointList__SWIG_2___")]
        public static extern IntPtr new_WebCapabilitiesEndpointList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed endpoint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_getitemcopy___")]
        public static extern IntPtr WebCapabilitiesEndpointList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's own storage for the indexed endpoint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_getitem___")]
        public static extern IntPtr WebCapabilitiesEndpointList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the endpoint at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_setitem___")]
        public static extern void WebCapabilitiesEndpointList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every endpoint of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_AddRange___")]
        public static extern void WebCapabilitiesEndpointList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_GetRange___")]
        public static extern IntPtr WebCapabilitiesEndpointList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one endpoint at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_Insert___")]
        public static extern void WebCapabilitiesEndpointList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_InsertRange___")]
        public static extern void WebCapabilitiesEndpointList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the endpoint at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_RemoveAt___")]
        public static extern void WebCapabilitiesEndpointList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_RemoveRange___")]
        public static extern void WebCapabilitiesEndpointList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given endpoint the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_Repeat___")]
        public static extern IntPtr WebCapabilitiesEndpointList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_Reverse__SWIG_0___")]
        public static extern void WebCapabilitiesEndpointList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_Reverse__SWIG_1___")]
        public static extern void WebCapabilitiesEndpointList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilitiesEndpointList_SetRange___")]
        public static extern void WebCapabilitiesEndpointList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the endpoint list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WebCapabilitiesEndpointList___")]
        public static extern void delete_WebCapabilitiesEndpointList(HandleRef jarg1);



        /// <summary>
        /// Parameterless constructor for web capabilities.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WebCapabilities___")]
        public static extern IntPtr new_WebCapabilities();


        /// <summary>
        /// Frees the web capabilities; the list pointer from WebEndpoints refers into them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WebCapabilities___")]
        public static extern void delete_WebCapabilities(HandleRef jarg1);


        /// <summary>
        /// Flag query returning a 4-byte BOOL; the name is kept as the native export spells it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilities_CapbilityFound___")]
        public static extern bool WebCapabilities_CapbilityFound(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a WebCapabilitiesEndpointList-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WebCapabilities_WebEndpoints___")]
        public static extern IntPtr WebCapabilities_WebEndpoints(HandleRef jarg1);


        /// <summary>
        /// Clears the viewer input list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_Clear___")]
        public static extern void LocalViewerInputList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one input by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_Add___")]
        public static extern void LocalViewerInputList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_size___")]
        public static extern uint LocalViewerInputList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_capacity___")]
        public static extern uint LocalViewerInputList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_reserve___")]
        public static extern void LocalViewerInputList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for LocalViewerInputList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerInputList__SWIG_0___")]
        public static extern IntPtr new_LocalViewerInputList__SWIG_0();


        /// <summary>
        /// Constructor from another list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerInputList__SWIG_1___")]
        public static extern IntPtr new_LocalViewerInputList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerInputList__SWIG_2___")]
        public static extern IntPtr new_LocalViewerInputList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed input.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_getitemcopy___")]
        public static extern IntPtr LocalViewerInputList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's own storage for the indexed input.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_getitem___")]
        public static extern IntPtr LocalViewerInputList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the input at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_setitem___")]
        public static extern void LocalViewerInputList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every input of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_AddRange___")]
        public static extern void LocalViewerInputList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_GetRange___")]
        public static extern IntPtr LocalViewerInputList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one input at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_Insert___")]
        public static extern void LocalViewerInputList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_InsertRange___")]
        public static extern void LocalViewerInputList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the input at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_RemoveAt___")]
        public static extern void LocalViewerInputList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_RemoveRange___")]
        public static extern void LocalViewerInputList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given input the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_Repeat___")]
        public static extern IntPtr LocalViewerInputList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_Reverse__SWIG_0___")]
        public static extern void LocalViewerInputList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_Reverse__SWIG_1___")]
        public static extern void LocalViewerInputList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerInputList_SetRange___")]
        public static extern void LocalViewerInputList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the viewer input list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_LocalViewerInputList___")]
        public static extern void delete_LocalViewerInputList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for capabilities.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_Capabilities___")]
        public static extern IntPtr new_Capabilities();


        /// <summary>
        /// Frees the capabilities; the pointers from inputs, webCapabilities and rdcCapabilities
        /// refer into them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_Capabilities___")]
        public static extern void delete_Capabilities(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return, copied and freed by the marshaler.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_encoderName___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_encoderName(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return; no version parsing happens here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_softwareVersion___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_softwareVersion(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_firmware___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_firmware(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_model___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_model(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_variant___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_variant(HandleRef jarg1);


        /// <summary>
        /// UTF-16 text, unlike the ANSI timezone getters of ArchiveMetadata and RecSummaryEncoder.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_timezone___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_timezone(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_server___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Capabilities_server(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a LocalViewerInputList-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_inputs___")]
        public static extern IntPtr Capabilities_inputs(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a WebCapabilities-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_webCapabilities___")]
        public static extern IntPtr Capabilities_webCapabilities(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to an RDCCapabilities-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Capabilities_rdcCapabilities___")]
        public static extern IntPtr Capabilities_rdcCapabilities(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor; its four int getters below have no matching setters in this
        /// file.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_Dimension___")]
        public static extern IntPtr new_Dimension();


        /// <summary>
        /// Frees the Dimension object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_Dimension___")]
        public static extern void delete_Dimension(HandleRef jarg1);


        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Dimension_x1___")]
        public static extern int Dimension_x1(HandleRef jarg1);


        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Dimension_y1___")]
        public static extern int Dimension_y1(HandleRef jarg1);


        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Dimension_x2___")]
        public static extern int Dimension_x2(HandleRef jarg1);


        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Dimension_y2___")]
        public static extern int Dimension_y2(HandleRef jarg1);


        /// <summary>
        /// Clears the layout list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_Clear___")]
        public static extern void LocalViewerLayoutList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one layout by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_Add___")]
        public static extern void LocalViewerLayoutList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_size___")]
        public static extern uint LocalViewerLayoutList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_capacity___")]
        public static extern uint LocalViewerLayoutList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_reserve___")]
        public static extern void LocalViewerLayoutList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for LocalViewerLayoutList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerLayoutList__SWIG_0___")]
        public static extern IntPtr new_LocalViewerLayoutList__SWIG_0();


        /// <summary>
        /// Constructor from another list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerLayoutList__SWIG_1___")]
        public static extern IntPtr new_LocalViewerLayoutList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_LocalViewerLayoutList__SWIG_2___")]
        public static extern IntPtr new_LocalViewerLayoutList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed layout.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_getitemcopy___")]
        public static extern IntPtr LocalViewerLayoutList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's own storage for the indexed layout.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_getitem___")]
        public static extern IntPtr LocalViewerLayoutList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the layout at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_setitem___")]
        public static extern void LocalViewerLayoutList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every layout of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_AddRange___")]
        public static extern void LocalViewerLayoutList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_GetRange___")]
        public static extern IntPtr LocalViewerLayoutList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one layout at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_Insert___")]
        public static extern void LocalViewerLayoutList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_InsertRange___")]
        public static extern void LocalViewerLayoutList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the layout at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_RemoveAt___")]
        public static extern void LocalViewerLayoutList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_RemoveRange___")]
        public static extern void LocalViewerLayoutList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given layout the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_Repeat___")]
        public static extern IntPtr LocalViewerLayoutList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_Reverse__SWIG_0___")]
        public static extern void LocalViewerLayoutList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_Reverse__SWIG_1___")]
        public static extern void LocalViewerLayoutList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_LocalViewerLayoutList_SetRange___")]
        public static extern void LocalViewerLayoutList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the layout list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_LocalViewerLayoutList___")]
        public static extern void delete_LocalViewerLayoutList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for an input.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_Input___")]
        public static extern IntPtr new_Input();


        /// <summary>
        /// Frees the input; pointers from ptzDescription and layout refer into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_Input___")]
        public static extern void delete_Input(HandleRef jarg1);


        /// <summary>
        /// Name as UTF-16 text.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_name___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Input_name(HandleRef jarg1);


        /// <summary>
        /// Channel as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_channel___")]
        public static extern int Input_channel(HandleRef jarg1);


        /// <summary>
        /// Endpoint text as UTF-16; no URI parsing happens here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_rtspEndpoint___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Input_rtspEndpoint(HandleRef jarg1);


        /// <summary>
        /// UTF-16 string return; the export name is kept exactly as spelled.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_fiendlyName___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string Input_fiendlyName(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a PTZDescription-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_ptzDescription___")]
        public static extern IntPtr Input_ptzDescription(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a Layout-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_layout___")]
        public static extern IntPtr Input_layout(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_IsPTZEnabled___")]
        public static extern bool Input_IsPTZEnabled(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL, the read-side counterpart of SourceConfig_GetTCPOnly's
        /// shape.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_IsTCPOnly___")]
        public static extern bool Input_IsTCPOnly(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Input_IsLicensed___")]
        public static extern bool Input_IsLicensed(HandleRef jarg1);


        /// <summary>
        /// Clears the custom command list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_Clear___")]
        public static extern void PTZCustomCommandList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one command by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_Add___")]
        public static extern void PTZCustomCommandList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_size___")]
        public static extern uint PTZCustomCommandList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_capacity___")]
        public static extern uint PTZCustomCommandList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_reserve___")]
        public static extern void PTZCustomCommandList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for PTZCustomCommandList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZCustomCommandList__SWIG_0___")]
        public static extern IntPtr new_PTZCustomCommandList__SWIG_0();


        /// <summary>
        /// Constructor from another list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZCustomCommandList__SWIG_1___")]
        public static extern IntPtr new_PTZCustomCommandList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZCustomCommandList__SWIG_2___")]
        public static extern IntPtr new_PTZCustomCommandList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed command.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_getitemcopy___")]
        public static extern IntPtr PTZCustomCommandList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's own storage for the indexed command.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_getitem___")]
        public static extern IntPtr PTZCustomCommandList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the command at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_setitem___")]
        public static extern void PTZCustomCommandList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every command of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_AddRange___")]
        public static extern void PTZCustomCommandList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_GetRange___")]
        public static extern IntPtr PTZCustomCommandList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one command at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_Insert___")]
        public static extern void PTZCustomCommandList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_InsertRange___")]
        public static extern void PTZCustomCommandList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the command at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_RemoveAt___")]
        public static extern void PTZCustomCommandList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_RemoveRange___")]
        public static extern void PTZCustomCommandList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given command the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_Repeat___")]
        public static extern IntPtr PTZCustomCommandList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_Reverse__SWIG_0___")]
        public static extern void PTZCustomCommandList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_Reverse__SWIG_1___")]
        public static extern void PTZCustomCommandList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZCustomCommandList_SetRange___")]
        public static extern void PTZCustomCommandList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the custom command list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZCustomCommandList___")]
        public static extern void delete_PTZCustomCommandList(HandleRef jarg1);


        /// <summary>
        /// Clears the preset info list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_Clear___")]
        public static extern void PTZPresetInfoList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one preset info by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_Add___")]
        public static extern void PTZPresetInfoList_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_size___")]
        public static extern uint PTZPresetInfoList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_capacity___")]
        public static extern uint PTZPresetInfoList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_reserve___")]
        public static extern void PTZPresetInfoList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for PTZPresetInfoList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetInfoList__SWIG_0___")]
        public static extern IntPtr new_PTZPresetInfoList__SWIG_0();


        /// <summary>
        /// Constructor from another list by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetInfoList__SWIG_1___")]
        public static extern IntPtr new_PTZPresetInfoList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetInfoList__SWIG_2___")]
        public static extern IntPtr new_PTZPresetInfoList__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed preset info.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_getitemcopy___")]
        public static extern IntPtr PTZPresetInfoList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the list's own storage for the indexed preset info.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_getitem___")]
        public static extern IntPtr PTZPresetInfoList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the preset info at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_setitem___")]
        public static extern void PTZPresetInfoList_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every preset info of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_AddRange___")]
        public static extern void PTZPresetInfoList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_GetRange___")]
        public static extern IntPtr PTZPresetInfoList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one preset info at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_Insert___")]
        public static extern void PTZPresetInfoList_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_InsertRange___")]
        public static extern void PTZPresetInfoList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the preset info at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_RemoveAt___")]
        public static extern void PTZPresetInfoList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_RemoveRange___")]
        public static extern void PTZPresetInfoList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given preset info the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_Repeat___")]
        public static extern IntPtr PTZPresetInfoList_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_Reverse__SWIG_0___")]
        public static extern void PTZPresetInfoList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_Reverse__SWIG_1___")]
        public static extern void PTZPresetInfoList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetInfoList_SetRange___")]
        public static extern void PTZPresetInfoList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the preset info list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZPresetInfoList___")]
        public static extern void delete_PTZPresetInfoList(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a PTZ description.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZDescription___")]
        public static extern IntPtr new_PTZDescription();


        /// <summary>
        /// Frees the description; the list pointers from customCommands and presets refer into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZDescription___")]
        public static extern void delete_PTZDescription(HandleRef jarg1);


        /// <summary>
        /// Protocol as UTF-16 text.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZDescription_protocol___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string PTZDescription_protocol(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a PTZCustomCommandList-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZDescription_customCommands___")]
        public static extern IntPtr PTZDescription_customCommands(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a presets result; its type is not fixed by IntPtr.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZDescription_presets___")]
        public static extern IntPtr PTZDescription_presets(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for PTZPresets.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresets___")]
        public static extern IntPtr new_PTZPresets();


        /// <summary>
        /// Frees the PTZPresets object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZPresets___")]
        public static extern void delete_PTZPresets(HandleRef jarg1);


        /// <summary>
        /// Channel id as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresets_ChannelId___")]
        public static extern int PTZPresets_ChannelId(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to the presets; the count comes separately from PTZPresets_NumOfPresets.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresets_Presets___")]
        public static extern IntPtr PTZPresets_Presets(HandleRef jarg1);


        /// <summary>
        /// Preset count as an int, the length to pair with the Presets pointer.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresets_NumOfPresets___")]
        public static extern int PTZPresets_NumOfPresets(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresets_IsIdSet___")]
        public static extern bool PTZPresets_IsIdSet(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL, the same shape as PTZPresetData_HasPTZData.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresets_HasPTZData___")]
        public static extern bool PTZPresets_HasPTZData(HandleRef jarg1);



        /// <summary>
        /// Clears the preset collection.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_Clear___")]
        public static extern void PTZPresetCollection_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends one item by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_Add___")]
        public static extern void PTZPresetCollection_Add(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_size___")]
        public static extern uint PTZPresetCollection_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_capacity___")]
        public static extern uint PTZPresetCollection_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_reserve___")]
        public static extern void PTZPresetCollection_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for PTZPresetCollection.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetCollection__SWIG_0___")]
        public static extern IntPtr new_PTZPresetCollection__SWIG_0();


        /// <summary>
        /// Constructor from another collection by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetCollection__SWIG_1___")]
        public static extern IntPtr new_PTZPresetCollection__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetCollection__SWIG_2___")]
        public static extern IntPtr new_PTZPresetCollection__SWIG_2(int jarg1);


        /// <summary>
        /// Pointer to a copy of the indexed item.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_getitemcopy___")]
        public static extern IntPtr PTZPresetCollection_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Pointer into the collection's own storage for the indexed item.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_getitem___")]
        public static extern IntPtr PTZPresetCollection_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Replaces the item at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_setitem___")]
        public static extern void PTZPresetCollection_setitem(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Appends every item of the second collection.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_AddRange___")]
        public static extern void PTZPresetCollection_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new collection pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_GetRange___")]
        public static extern IntPtr PTZPresetCollection_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts one item at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_Insert___")]
        public static extern void PTZPresetCollection_Insert(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Inserts a whole collection at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_InsertRange___")]
        public static extern void PTZPresetCollection_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the item at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_RemoveAt___")]
        public static extern void PTZPresetCollection_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_RemoveRange___")]
        public static extern void PTZPresetCollection_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder repeating the given item the given number of times.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_Repeat___")]
        public static extern IntPtr PTZPresetCollection_Repeat(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole collection in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_Reverse__SWIG_0___")]
        public static extern void PTZPresetCollection_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_Reverse__SWIG_1___")]
        public static extern void PTZPresetCollection_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the collection passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetCollection_SetRange___")]
        public static extern void PTZPresetCollection_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Frees the preset collection.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZPresetCollection___")]
        public static extern void delete_PTZPresetCollection(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for PTZPresetData.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetData___")]
        public static extern IntPtr new_PTZPresetData();


        /// <summary>
        /// Frees the preset data; the collection pointer from GetPresetCollection refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZPresetData___")]
        public static extern void delete_PTZPresetData(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a PTZPresetCollection-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetData_GetPresetCollection___")]
        public static extern IntPtr PTZPresetData_GetPresetCollection(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetData_HasPTZData___")]
        public static extern bool PTZPresetData_HasPTZData(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a layout.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_Layout___")]
        public static extern IntPtr new_Layout();


        /// <summary>
        /// Frees the layout; the pointer from Layout_dimensions refers into it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_Layout___")]
        public static extern void delete_Layout(HandleRef jarg1);


        /// <summary>
        /// Channel as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Layout_channel___")]
        public static extern int Layout_channel(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a dimensions result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_Layout_dimensions___")]
        public static extern IntPtr Layout_dimensions(HandleRef jarg1);


        /// <summary>
        /// Creates the native session listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_ISessionListener___")]
        public static extern IntPtr new_ISessionListener();


        /// <summary>
        /// Frees the session listener.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_ISessionListener___")]
        public static extern void delete_ISessionListener(HandleRef jarg1);


        /// <summary>
        /// State as a single int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_OnStateChanged___")]
        public static extern void ISessionListener_OnStateChanged(HandleRef jarg1, int jarg2);


        /// <summary>
        /// An int plus an object by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_OnPerformanceUpdate___")]
        public static extern void ISessionListener_OnPerformanceUpdate(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// One progress object by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_OnProgressUpdate___")]
        public static extern void ISessionListener_OnProgressUpdate(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// One capabilities object by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_OnCapabilitiesChanged___")]
        public static extern void ISessionListener_OnCapabilitiesChanged(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// One error object by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_OnSessionError___")]
        public static extern void ISessionListener_OnSessionError(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// One render surface object by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_OnRenderSurfaceChanged___")]
        public static extern void ISessionListener_OnRenderSurfaceChanged(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Hands six delegates to native code, matching the six ISessionListener_ callback exports
        /// above; they must stay referenced while native code may call them.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_ISessionListener_director_connect___")]
        public static extern void ISessionListener_director_connect(HandleRef jarg1, ISessionListener.SwigDelegateISessionListener_0 delegate0, ISessionListener.SwigDelegateISessionListener_1 delegate1, ISessionListener.SwigDelegateISessionListener_2 delegate2, ISessionListener.SwigDelegateISessionListener_3 delegate3, ISessionListener.SwigDelegateISessionListener_4 delegate4, ISessionListener.SwigDelegateISessionListener_5 delegate5);


        /// <summary>
        /// Constructor taking one native object by HandleRef; the object is protected from
        /// collection only during this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PlaybackSession___")]
        public static extern IntPtr new_PlaybackSession(HandleRef jarg1);


        /// <summary>
        /// Frees the playback session.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PlaybackSession___")]
        public static extern void delete_PlaybackSession(HandleRef jarg1);


        /// <summary>
        /// Registers a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_RegisterListener___")]
        public static extern void PlaybackSession_RegisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Unregisters a listener by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_UnregisterListener___")]
        public static extern void PlaybackSession_UnregisterListener(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Flag returning a 4-byte BOOL, queried before SetRate.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_CanSetRate___")]
        public static extern bool PlaybackSession_CanSetRate(HandleRef jarg1);


        /// <summary>
        /// Current rate as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_GetRate___")]
        public static extern int PlaybackSession_GetRate(HandleRef jarg1);


        /// <summary>
        /// Int rate with a bool result; values outside GetMinRate to GetMaxRate are not filtered by
        /// this declaration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_SetRate___")]
        public static extern bool PlaybackSession_SetRate(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Upper rate bound as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_GetMaxRate___")]
        public static extern int PlaybackSession_GetMaxRate(HandleRef jarg1);


        /// <summary>
        /// Lower rate bound as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_GetMinRate___")]
        public static extern int PlaybackSession_GetMinRate(HandleRef jarg1);


        /// <summary>
        /// Two ints with a void return, unlike the bool-returning
        /// RTSPStreamingSession_SetDisplaySize.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_SetDisplaySize___")]
        public static extern void PlaybackSession_SetDisplaySize(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Position as a 64-bit long with a void return.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_SetPosition___")]
        public static extern void PlaybackSession_SetPosition(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Target passed as UTF-16 text; a void return means a failed save is not reported here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PlaybackSession_SaveSnapshot___")]
        public static extern void PlaybackSession_SaveSnapshot(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Parameterless constructor for performance stats.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PerformanceStats___")]
        public static extern IntPtr new_PerformanceStats();


        /// <summary>
        /// Frees the stats object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PerformanceStats___")]
        public static extern void delete_PerformanceStats(HandleRef jarg1);


        /// <summary>
        /// Stores a 64-bit double.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PerformanceStats_SetFPS___")]
        public static extern void PerformanceStats_SetFPS(HandleRef jarg1, double jarg2);


        /// <summary>
        /// Returns the stored double.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PerformanceStats_GetFPS___")]
        public static extern double PerformanceStats_GetFPS(HandleRef jarg1);


        /// <summary>
        /// Stores a 64-bit long, so values above int.MaxValue fit.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PerformanceStats_SetBitrate___")]
        public static extern void PerformanceStats_SetBitrate(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Returns the stored long.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PerformanceStats_GetBitrate___")]
        public static extern long PerformanceStats_GetBitrate(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for session progress.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SessionProgress___")]
        public static extern IntPtr new_SessionProgress();


        /// <summary>
        /// Frees the progress object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_SessionProgress___")]
        public static extern void delete_SessionProgress(HandleRef jarg1);


        /// <summary>
        /// 64-bit long with no setter declared here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_GetOverallDuration___")]
        public static extern long SessionProgress_GetOverallDuration(HandleRef jarg1);


        /// <summary>
        /// 64-bit long with no setter declared here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_GetRemainingDuration___")]
        public static extern long SessionProgress_GetRemainingDuration(HandleRef jarg1);


        /// <summary>
        /// Returned as a double; whether the scale is 0 to 1 or 0 to 100 is not fixed here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_GetPercentageComplete___")]
        public static extern double SessionProgress_GetPercentageComplete(HandleRef jarg1);


        /// <summary>
        /// Reads the 64-bit start value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_GetStart___")]
        public static extern long SessionProgress_GetStart(HandleRef jarg1);


        /// <summary>
        /// Writes the 64-bit start value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_SetStart___")]
        public static extern void SessionProgress_SetStart(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Reads the 64-bit end value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_GetEnd___")]
        public static extern long SessionProgress_GetEnd(HandleRef jarg1);


        /// <summary>
        /// Writes the 64-bit end value; no check against the start value happens here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_SetEnd___")]
        public static extern void SessionProgress_SetEnd(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Reads the 64-bit current position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_GetCurrentPosition___")]
        public static extern long SessionProgress_GetCurrentPosition(HandleRef jarg1);


        /// <summary>
        /// Writes the 64-bit current position; no clamp to start or end happens here.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SessionProgress_SetCurrentPosition___")]
        public static extern void SessionProgress_SetCurrentPosition(HandleRef jarg1, long jarg2);


        /// <summary>
        /// Parameterless constructor; the type has no other exports in this file besides delete.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SessionError___")]
        public static extern IntPtr new_SessionError();


        /// <summary>
        /// Frees the SessionError object.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_SessionError___")]
        public static extern void delete_SessionError(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a render surface.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RenderSurface___")]
        public static extern IntPtr new_RenderSurface();


        /// <summary>
        /// Frees the render surface object; nothing here releases the handle stored through
        /// SetHandle.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RenderSurface___")]
        public static extern void delete_RenderSurface(HandleRef jarg1);


        /// <summary>
        /// Returns the stored handle as a raw IntPtr.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RenderSurface_GetHandle___")]
        public static extern IntPtr RenderSurface_GetHandle(HandleRef jarg1);


        /// <summary>
        /// Stores a raw IntPtr; being a plain address, it keeps nothing on the managed side alive.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RenderSurface_SetHandle___")]
        public static extern void RenderSurface_SetHandle(HandleRef jarg1, IntPtr jarg2);


        /// <summary>
        /// Parameterless constructor for a source configuration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_SourceConfig___")]
        public static extern IntPtr new_SourceConfig();


        /// <summary>
        /// Frees the source configuration.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_SourceConfig___")]
        public static extern void delete_SourceConfig(HandleRef jarg1);


        /// <summary>
        /// Takes a URI list by HandleRef, protected from collection only during the call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_SetUris___")]
        public static extern void SourceConfig_SetUris(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Raw pointer to the stored URI list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_GetUris___")]
        public static extern IntPtr SourceConfig_GetUris(HandleRef jarg1);


        /// <summary>
        /// Username as UTF-16 text.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_SetUsername___")]
        public static extern void SourceConfig_SetUsername(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Reads the username as UTF-16.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_GetUsername___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SourceConfig_GetUsername(HandleRef jarg1);


        /// <summary>
        /// Password as UTF-16 text; the managed string is left unchanged by the call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_SetPassword___")]
        public static extern void SourceConfig_SetPassword(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Reads the password back as a new managed string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_GetPassword___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string SourceConfig_GetPassword(HandleRef jarg1);


        /// <summary>
        /// Writes the channel id as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_SetChannelId___")]
        public static extern void SourceConfig_SetChannelId(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Reads the int channel id.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_GetChannelId___")]
        public static extern int SourceConfig_GetChannelId(HandleRef jarg1);


        /// <summary>
        /// Writes a bool, marshaled as a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_SetTCPOnly___")]
        public static extern void SourceConfig_SetTCPOnly(HandleRef jarg1, bool jarg2);


        /// <summary>
        /// Reads the bool flag.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_GetTCPOnly___")]
        public static extern bool SourceConfig_GetTCPOnly(HandleRef jarg1);


        /// <summary>
        /// Stores a raw surface handle as IntPtr.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_SetSurfaceHandle___")]
        public static extern void SourceConfig_SetSurfaceHandle(HandleRef jarg1, IntPtr jarg2);


        /// <summary>
        /// Returns the stored surface handle.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_SourceConfig_GetSurfaceHandle___")]
        public static extern IntPtr SourceConfig_GetSurfaceHandle(HandleRef jarg1);


        /// <summary>
        /// Parameterless constructor for a preset controller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_PTZPresetController___")]
        public static extern IntPtr new_PTZPresetController();


        /// <summary>
        /// Frees the preset controller.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_PTZPresetController___")]
        public static extern void delete_PTZPresetController(HandleRef jarg1);


        /// <summary>
        /// Raw pointer to a PTZPresetData-shaped result.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetController_GetPTZPresets___")]
        public static extern IntPtr PTZPresetController_GetPTZPresets(HandleRef jarg1);


        /// <summary>
        /// Two uints and a UTF-16 name with a bool result; negative numbers cannot be expressed.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_PTZPresetController_SetPTZPreset___")]
        public static extern bool PTZPresetController_SetPTZPreset(HandleRef jarg1, uint jarg2, uint jarg3, [MarshalAs(UnmanagedType.LPWStr)] string jarg4);


        /// <summary>
        /// Parameterless constructor for RDC capabilities.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_RDCCapabilities___")]
        public static extern IntPtr new_RDCCapabilities();


        /// <summary>
        /// Frees the RDC capabilities.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_RDCCapabilities___")]
        public static extern void delete_RDCCapabilities(HandleRef jarg1);


        /// <summary>
        /// Flag returning a 4-byte BOOL; the name is kept as the export spells it.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RDCCapabilities_CapbilityFound___")]
        public static extern bool RDCCapabilities_CapbilityFound(HandleRef jarg1);


        /// <summary>
        /// Port as a signed int; nothing here limits it to the 0 to 65535 port range.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_RDCCapabilities_Port___")]
        public static extern int RDCCapabilities_Port(HandleRef jarg1);


        /// <summary>
        /// Clears the string list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Clear___")]
        public static extern void StringList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends a string passed as ANSI text, so characters outside the code page are replaced.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Add___")]
        public static extern void StringList_Add(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_size___")]
        public static extern uint StringList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_capacity___")]
        public static extern uint StringList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_reserve___")]
        public static extern void StringList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for StringList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StringList__SWIG_0___")]
        public static extern IntPtr new_StringList__SWIG_0();


        /// <summary>
        /// Constructor from another StringList by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StringList__SWIG_1___")]
        public static extern IntPtr new_StringList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_StringList__SWIG_2___")]
        public static extern IntPtr new_StringList__SWIG_2(int jarg1);


        /// <summary>
        /// Returns the indexed string as ANSI text copied into a new managed string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_getitemcopy___")]
        public static extern string StringList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Also returns a copied managed string, so managed code cannot tell this from getitemcopy.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_getitem___")]
        public static extern string StringList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Writes an ANSI string at the int index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_setitem___")]
        public static extern void StringList_setitem(HandleRef jarg1, int jarg2, string jarg3);


        /// <summary>
        /// Appends every string of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_AddRange___")]
        public static extern void StringList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_GetRange___")]
        public static extern IntPtr StringList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts an ANSI string at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Insert___")]
        public static extern void StringList_Insert(HandleRef jarg1, int jarg2, string jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_InsertRange___")]
        public static extern void StringList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the string at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_RemoveAt___")]
        public static extern void StringList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_RemoveRange___")]
        public static extern void StringList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder taking the string to repeat and a count, with no list handle; for example
        /// "a" and 2 would describe the list "a", "a".
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Repeat___")]
        public static extern IntPtr StringList_Repeat(string jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Reverse__SWIG_0___")]
        public static extern void StringList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Reverse__SWIG_1___")]
        public static extern void StringList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_SetRange___")]
        public static extern void StringList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Membership test on ANSI text returning a 4-byte BOOL; a string that changed during ANSI
        /// conversion is compared in its converted form.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Contains___")]
        public static extern bool StringList_Contains(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Index of the first match as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_IndexOf___")]
        public static extern int StringList_IndexOf(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Index of the last match as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_LastIndexOf___")]
        public static extern int StringList_LastIndexOf(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Removes one match and returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_StringList_Remove___")]
        public static extern bool StringList_Remove(HandleRef jarg1, string jarg2);


        /// <summary>
        /// Frees the string list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_StringList___")]
        public static extern void delete_StringList(HandleRef jarg1);


        /// <summary>
        /// Clears the wide string list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Clear___")]
        public static extern void WideStringList_Clear(HandleRef jarg1);


        /// <summary>
        /// Appends a UTF-16 string, so no code page conversion takes place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Add___")]
        public static extern void WideStringList_Add(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Element count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_size___")]
        public static extern uint WideStringList_size(HandleRef jarg1);


        /// <summary>
        /// Capacity as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_capacity___")]
        public static extern uint WideStringList_capacity(HandleRef jarg1);


        /// <summary>
        /// Reserves room for the given uint count.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_reserve___")]
        public static extern void WideStringList_reserve(HandleRef jarg1, uint jarg2);


        /// <summary>
        /// Empty constructor for WideStringList.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WideStringList__SWIG_0___")]
        public static extern IntPtr new_WideStringList__SWIG_0();


        /// <summary>
        /// Constructor from another WideStringList by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WideStringList__SWIG_1___")]
        public static extern IntPtr new_WideStringList__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Constructor taking an int capacity.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_WideStringList__SWIG_2___")]
        public static extern IntPtr new_WideStringList__SWIG_2(int jarg1);


        /// <summary>
        /// Returns the indexed string as UTF-16 copied into a new managed string.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_getitemcopy___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string WideStringList_getitemcopy(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Same UTF-16 return marshaling as getitemcopy, giving managed code a copy either way.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_getitem___")]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string WideStringList_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Writes a UTF-16 string at the int index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_setitem___")]
        public static extern void WideStringList_setitem(HandleRef jarg1, int jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3);


        /// <summary>
        /// Appends every string of the second list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_AddRange___")]
        public static extern void WideStringList_AddRange(HandleRef jarg1, HandleRef jarg2);


        /// <summary>
        /// Returns a new list pointer for the span given by the two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_GetRange___")]
        public static extern IntPtr WideStringList_GetRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Inserts a UTF-16 string at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Insert___")]
        public static extern void WideStringList_Insert(HandleRef jarg1, int jarg2, [MarshalAs(UnmanagedType.LPWStr)] string jarg3);


        /// <summary>
        /// Inserts a whole list at the int position.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_InsertRange___")]
        public static extern void WideStringList_InsertRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Removes the string at the index.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_RemoveAt___")]
        public static extern void WideStringList_RemoveAt(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Removes the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_RemoveRange___")]
        public static extern void WideStringList_RemoveRange(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Static builder taking a UTF-16 string and a count, with no list handle.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Repeat___")]
        public static extern IntPtr WideStringList_Repeat([MarshalAs(UnmanagedType.LPWStr)] string jarg1, int jarg2);


        /// <summary>
        /// Reverses the whole list in place.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Reverse__SWIG_0___")]
        public static extern void WideStringList_Reverse__SWIG_0(HandleRef jarg1);


        /// <summary>
        /// Reverses only the span given by two ints.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Reverse__SWIG_1___")]
        public static extern void WideStringList_Reverse__SWIG_1(HandleRef jarg1, int jarg2, int jarg3);


        /// <summary>
        /// Overwrites from the int position with the list passed third.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_SetRange___")]
        public static extern void WideStringList_SetRange(HandleRef jarg1, int jarg2, HandleRef jarg3);


        /// <summary>
        /// Membership test on UTF-16 text returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Contains___")]
        public static extern bool WideStringList_Contains(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Index of the first match as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_IndexOf___")]
        public static extern int WideStringList_IndexOf(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Index of the last match as an int.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_LastIndexOf___")]
        public static extern int WideStringList_LastIndexOf(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Removes one match and returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_WideStringList_Remove___")]
        public static extern bool WideStringList_Remove(HandleRef jarg1, [MarshalAs(UnmanagedType.LPWStr)] string jarg2);


        /// <summary>
        /// Frees the wide string list.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_WideStringList___")]
        public static extern void delete_WideStringList(HandleRef jarg1);


        /// <summary>
        /// Empty constructor for the int-keyed map.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_CapabilitiesMap__SWIG_0___")]
        public static extern IntPtr new_CapabilitiesMap__SWIG_0();


        /// <summary>
        /// Constructor from another map by HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_new_CapabilitiesMap__SWIG_1___")]
        public static extern IntPtr new_CapabilitiesMap__SWIG_1(HandleRef jarg1);


        /// <summary>
        /// Entry count as a uint.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_size___")]
        public static extern uint CapabilitiesMap_size(HandleRef jarg1);


        /// <summary>
        /// Emptiness test returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_empty___")]
        public static extern bool CapabilitiesMap_empty(HandleRef jarg1);


        /// <summary>
        /// Removes every entry.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_Clear___")]
        public static extern void CapabilitiesMap_Clear(HandleRef jarg1);


        /// <summary>
        /// Looks up an int key and returns its bool value as a 4-byte BOOL; a missing key is
        /// handled natively.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_getitem___")]
        public static extern bool CapabilitiesMap_getitem(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Stores a bool value under an int key.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_setitem___")]
        public static extern void CapabilitiesMap_setitem(HandleRef jarg1, int jarg2, bool jarg3);


        /// <summary>
        /// Key test returning a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_ContainsKey___")]
        public static extern bool CapabilitiesMap_ContainsKey(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Adds an int key with a bool value.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_Add___")]
        public static extern void CapabilitiesMap_Add(HandleRef jarg1, int jarg2, bool jarg3);


        /// <summary>
        /// Removes by int key and returns a 4-byte BOOL.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_Remove___")]
        public static extern bool CapabilitiesMap_Remove(HandleRef jarg1, int jarg2);


        /// <summary>
        /// Returns an iterator pointer to be passed to get_next_key and then to destroy_iterator on
        /// the same map.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_create_iterator_begin___")]
        public static extern IntPtr CapabilitiesMap_create_iterator_begin(HandleRef jarg1);


        /// <summary>
        /// Returns the next int key for the given iterator; the IntPtr iterator is not protected by
        /// HandleRef.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_get_next_key___")]
        public static extern int CapabilitiesMap_get_next_key(HandleRef jarg1, IntPtr jarg2);


        /// <summary>
        /// Releases the iterator from create_iterator_begin; it must not be used after this call.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_CapabilitiesMap_destroy_iterator___")]
        public static extern void CapabilitiesMap_destroy_iterator(HandleRef jarg1, IntPtr jarg2);


        /// <summary>
        /// Frees the capabilities map.
        /// </summary>
        [DllImport("ArchiveUtils", EntryPoint = "CSharp_BelteViafArchiveUtils_delete_CapabilitiesMap___")]
        public static extern void delete_CapabilitiesMap(HandleRef jarg1);
    }
}
