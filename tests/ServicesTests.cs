/*
 * Exercises the static helpers of Services on their own, without the running program. The tests
 * cover date and time text, zero padding and right-hand cuts, three-byte-per-pixel frame buffers
 * turned into bitmaps and JPEG streams, stretching a window of a bitmap, bundled resources and the
 * free-space check. Each test builds its own input and shares no state with the others.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	public class ServicesTests
	{
		[Fact]
		public void DatesAndTimesAreWrittenAsTheLogAndRecordingsReadThem()
		{
			string date = "", time = "";
			Services.DateTimeToString(new DateTime(2026, 3, 4, 5, 6, 7), ref date, ref time);
			Assert.Equal("2026/03/04", date);
			Assert.Equal("05:06:07", time);
			Assert.Matches(Services.DateRegexSlash, date);
			Assert.Matches(Services.TimeRegex, time);
			// The date regex expects dashes, so the slashed date matches it only after SubstChars
			// swaps each slash for a dash.
			Assert.Matches(Services.DateRegex, Services.SubstChars(date, '/', '-'));
			Assert.DoesNotMatch(Services.DateRegex, date);
		}

		[Fact]
		public void NumbersArePaddedAndStringsCutFromTheRight()
		{
			Assert.Equal("007", Services.toZeroPrefixString(7, 3));
			// A width smaller than the number's digit count does not cut the number.
			Assert.Equal("2026", Services.toZeroPrefixString(2026, 2));
			Assert.Equal("05", Services.rightSubstring("0005", 2));
			Assert.Equal("5", Services.rightSubstring("5", 2));
		}

		[Fact]
		public void FrameBuffersAreBlueGreenRedFromTheTopRow()
		{
			byte[] buffer = new byte[2 * 2 * 3];
			buffer[0] = 255;          // top-left: blue
			// With rows top first and three bytes a pixel, the bottom-right pixel of a 2x2 buffer
			// starts at 1*6 + 1*3 = 9, and its third byte is red.
			buffer[9 + 2] = 255;      // bottom-right: red
			Bitmap bmp = null;
			Services.ConvertBufferToBMP(buffer, ref bmp, 2, 2);
			Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bmp.GetPixel(1, 1).ToArgb());

			Services.ImageBuffer frame;
			frame.Buffer = buffer;
			frame.Width = 2;
			frame.Height = 2;
			using (Image jpeg = Image.FromStream(Services.encodeFrame(frame)))
				Assert.Equal(ImageFormat.Jpeg.Guid, jpeg.RawFormat.Guid);
		}

		[Fact]
		public void TransformStretchesThePannedWindow()
		{
			Bitmap src = new Bitmap(8, 8);
			using (Graphics g = Graphics.FromImage(src))
			{
				g.Clear(Color.Blue);
				g.FillRectangle(Brushes.Red, 4, 4, 4, 4);
			}
			Bitmap dst = null;
			Services.transform(src, ref dst, 16, 16, 4, 4, 4, 4);
			Assert.Equal(new Size(16, 16), dst.Size);
			Assert.Equal(Color.Red.ToArgb(), dst.GetPixel(8, 8).ToArgb());
		}

		[Fact]
		public void MissingResourcesAreNull()
		{
			Assert.Null(Services.getResource("Images\\none.bmp"));
			Assert.NotNull(Services.getResource("Languages\\English\\errMsg.txt"));
		}

		[Fact]
		public void FreeSpaceIsMeasuredInMegabytesOnTheFoldersDisk()
		{
			Assert.True(Services.isFreeSpaceEnough(".", 1));
			// This is the largest megabyte count whose byte total still fits in a long, so no real
			// disk can satisfy it.
			Assert.False(Services.isFreeSpaceEnough(".", long.MaxValue / (1024 * 1024)));
		}
	}
}
