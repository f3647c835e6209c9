/*
 * Streams audio from a SoundDevice through a looping DirectSound ring buffer and also plays
 * one-shot PCM clips. initialize creates the shared DirectSound device. startPlayback then sizes a
 * fresh ring buffer from the device's wave format and starts the device. After that, addData
 * writes each chunk at a wrapping offset and starts looping playback once a second chunk has
 * arrived. stopPlayback halts both the buffer and the device, while playSound uses its own buffer
 * per clip.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.DirectSound;

namespace MainExe {
	public static class SoundPlayer {
		static Microsoft.DirectX.DirectSound.Device playbackDevice_;

		static Microsoft.DirectX.DirectSound.SecondaryBuffer playbackBuffer_;
		// the buffer of the last playSound, released when the next one starts
		static Microsoft.DirectX.DirectSound.SecondaryBuffer soundBuffer_;

		static SoundDevice soundDevice_;

		static bool isPlaying_;

		/// <summary>
		/// Write position in the ring buffer, kept below BufferBytes by the modulo at the end of
		/// each addData.
		/// </summary>
		static int bufferOffset_;
		/// <summary>
		/// Set by the first addData after startPlayback, so the looping buffer begins playing only
		/// on the second chunk.
		/// </summary>
		static bool isReadyToPlay_;

		public static void initialize (Control owner)
		{
			try {
				playbackDevice_ = new Microsoft.DirectX.DirectSound.Device ();
			} catch (Exception ex) {
				Main_Parent.MyConsoleWriteLine ("cannot initialize audio board : " + ex.Message);
				playbackDevice_ = null;
				// With no device, createPlaybackBuffer leaves no buffer and addData returns at
				// once, so streaming does nothing.
				return;
			}

			playbackDevice_.SetCooperativeLevel (owner, CooperativeLevel.Normal);
		}

		/// <param name="soundDevice"></param>
		/// <param name="chVolume"></param>
		public static void startPlayback (SoundDevice soundDevice , int chVolume)
		{
			// Calling again while playing stops the previous stream before its buffer is replaced.
			if (isPlaying_) {
				stopPlayback ();
			}

			soundDevice_ = soundDevice;

			createPlaybackBuffer (soundDevice_.waveFormat);

			bufferOffset_ = 0;
			isReadyToPlay_ = false;

			soundDevice_.startPlaying ();

			isPlaying_ = true;
		}

		public static void stopPlayback ()
		{
			if (playbackBuffer_ != null) {
				playbackBuffer_.Stop ();
			}
			// the device is stopped also when no buffer could be made for it
			if (soundDevice_ != null) {
				soundDevice_.stopPlaying ();
			}
			isPlaying_ = false;
		}

		/// <param name="waveFormat"></param>
		static void createPlaybackBuffer (WaveFormat waveFormat)
		{
			if (playbackDevice_ == null) {
				playbackBuffer_ = null;
				return;
			}

			if (playbackBuffer_ != null) {
				playbackBuffer_.Dispose();
			}

			BufferDescription bufferDescription = new BufferDescription(waveFormat);

			// Holds two seconds of audio, with a floor of 1024 bytes; 16-bit stereo at 44100 Hz
			// gives 176400 bytes per second, so 352800 bytes.
			int halfSndBufSize = waveFormat.AverageBytesPerSecond * 2;
			if (halfSndBufSize > 1024) {
				bufferDescription.BufferBytes = halfSndBufSize;
			} else {
				bufferDescription.BufferBytes = 1024;
			}

			playbackBuffer_ = new SecondaryBuffer(bufferDescription, playbackDevice_);
		}

		/// <param name="audioData"></param>
		public static void addData (byte[] audioData)
		{
			if (playbackBuffer_ == null) {
				return;
			}

			if (!isPlaying_) return;

			// A chunk larger than the whole ring buffer is dropped and the offset is left
			// unchanged.
			if (audioData.Length > playbackBuffer_.Caps.BufferBytes ) {
				// if this hapens, you are fucked.
				return;
			}

			BufferCaps bufferCaps = playbackBuffer_.Caps;
			int writeSpaceSize = bufferCaps.BufferBytes - bufferOffset_;
			// The chunk wraps: the first part fills the tail, and the rest goes to offset 0 from
			// the same stream, whose position has moved past the first part. With a 1024-byte
			// buffer, offset 900 and a 300-byte chunk, 124 bytes go at 900, 176 go at 0, and the
			// offset becomes 176.
			if (audioData.Length > writeSpaceSize) {
				MemoryStream ms = new MemoryStream(audioData);
				try {
					playbackBuffer_.Write(bufferOffset_, ms, writeSpaceSize, LockFlag.None);
					playbackBuffer_.Write(0, ms, audioData.Length - writeSpaceSize, LockFlag.None);
				} catch (Exception ex) {
					Main_Parent.MyConsoleWriteLine("playbackBuffer_.Write ex: " + ex.Message);
				}
			} else {
				try {
					playbackBuffer_.Write(bufferOffset_, audioData, LockFlag.None);
				} catch (Exception ex) {
					Main_Parent.MyConsoleWriteLine("playbackBuffer_.Write ex: " + ex.Message);
				}
			}
			// The offset advances even when a Write threw.
			bufferOffset_ += audioData.Length;
			bufferOffset_ %= playbackBuffer_.Caps.BufferBytes;

			if (isReadyToPlay_) {
				// start playing
				if (!(playbackBuffer_.Status.Playing)) {
					playbackBuffer_.Play(0, BufferPlayFlags.Looping);
				}
			} else {
				isReadyToPlay_ = true;
			}

			return;
		}

		public static void playSound (int bitsPerSample, int samplesPerSecond ,int channels , byte[] data)
		{
			WaveFormat waveFormat = new WaveFormat();
			waveFormat.FormatTag = WaveFormatTag.Pcm;
			waveFormat.BitsPerSample = (short)bitsPerSample;
			waveFormat.SamplesPerSecond = samplesPerSecond;
			waveFormat.Channels = (short)channels;
			// Bytes per frame; 2 channels of 16 bits give 4, so 44100 Hz gives 176400 bytes per
			// second.
			waveFormat.BlockAlign = (short)(waveFormat.Channels * waveFormat.BitsPerSample / 8);
			waveFormat.AverageBytesPerSecond = waveFormat.BlockAlign * waveFormat.SamplesPerSecond;

			BufferDescription bufferDescription = new BufferDescription(waveFormat);
			// Sized exactly to the clip and played once without looping.
			bufferDescription.BufferBytes = data.Length;

			SecondaryBuffer buffer = new SecondaryBuffer(bufferDescription, playbackDevice_);
			if (soundBuffer_ != null) soundBuffer_.Dispose();
			soundBuffer_ = buffer;

			buffer.Write(0, data, LockFlag.EntireBuffer);
			buffer.Play(0, BufferPlayFlags.Default);
		}
	}

}
