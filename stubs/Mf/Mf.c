/* Stand-in for Mf.dll, the video file decoder that VideoDecoder calls (the MF_ functions), built
 * on Debian's FFmpeg libraries. It opens the recorder's files: an .avi through libavformat, and a
 * bare .m4v (the camera's JPEG frames back to back, also one still being written) whose frame rate
 * is the one the .smi beside it names. Times are milliseconds from the file's first frame; a frame
 * comes as packed BGR24, top row first; NO_FRAME where no frame is at or after a position. */
#include <libavcodec/avcodec.h>
#include <libavformat/avformat.h>
#include <libswscale/swscale.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_FILES 64
#define NO_FRAME (-3)

typedef struct { int width, height, duration, periodNumerator, periodDenominator; } VideoInfo;

typedef struct {
	int used;
	AVFormatContext *format; /* .avi */
	int stream;
	FILE *raw;               /* .m4v */
	AVCodecContext *decoder;
	struct SwsContext *scaler;
	int count, capacity;
	int *time;               /* each frame's time (ms) */
	int64_t *pts;            /* .avi: each frame's time stamp */
	long *offset;            /* .m4v: each frame's bytes */
	int *size;
	int current;             /* the frame the next MF_GetFrame gives */
	int position;
	VideoInfo info;
} MfFile;

static MfFile files[MAX_FILES];

static MfFile *file_of(int id)
{
	return (id >= 0 && id < MAX_FILES && files[id].used) ? &files[id] : NULL;
}

static void add_frame(MfFile *f, int time, int64_t pts, long offset, int size)
{
	if (f->count == f->capacity) {
		f->capacity = f->capacity ? 2 * f->capacity : 1024;
		f->time = realloc(f->time, f->capacity * sizeof(int));
		f->pts = realloc(f->pts, f->capacity * sizeof(int64_t));
		f->offset = realloc(f->offset, f->capacity * sizeof(long));
		f->size = realloc(f->size, f->capacity * sizeof(int));
	}
	f->time[f->count] = time;
	f->pts[f->count] = pts;
	f->offset[f->count] = offset;
	f->size[f->count] = size;
	f->count++;
}

/* Reads on from just after a JPEG's SOI to the end of its EOI; 0 when the file ends first. */
static int skip_jpeg(FILE *in)
{
	int c = 0;
	for (;;) {
		if (c == 0) {
			if (getc(in) != 0xFF)
				return 0;
			while ((c = getc(in)) == 0xFF)
				;
		}
		if (c == EOF)
			return 0;
		if (c == 0xD9)
			return 1;
		int hi = getc(in), lo = getc(in);
		if (lo == EOF || fseek(in, (hi << 8 | lo) - 2, SEEK_CUR) != 0)
			return 0;
		if (c != 0xDA) {
			c = 0;
			continue;
		}
		do { /* the scan's data runs to a marker other than a stuffed 00 or a restart */
			while ((c = getc(in)) != 0xFF)
				if (c == EOF)
					return 0;
			while ((c = getc(in)) == 0xFF)
				;
		} while (c == 0x00 || (c >= 0xD0 && c <= 0xD7));
	}
}

/* "<!--F<skip><P|N>..." on the .smi's first line: 25 (P) or 30 (N) frames a second, one kept in skip + 1. */
static void smi_rate(const char *name, int *numerator, int *denominator)
{
	char path[4096], line[64] = "";
	*numerator = 1;
	*denominator = 25;
	snprintf(path, sizeof path, "%s", name);
	char *dot = strrchr(path, '.');
	if (!dot || strlen(dot) != 4)
		return;
	strcpy(dot, ".smi");
	FILE *smi = fopen(path, "r");
	if (!smi)
		return;
	if (fgets(line, sizeof line, smi) && strncmp(line, "<!--F", 5) == 0 && strlen(line) > 7) {
		*numerator = (line[5] - '0') * 10 + (line[6] - '0') + 1;
		*denominator = (line[7] == 'N' || line[7] == 'n') ? 30 : 25;
	}
	fclose(smi);
}

static int open_m4v(MfFile *f, const char *name)
{
	int c;
	if (!(f->raw = fopen(name, "rb")))
		return -1;
	smi_rate(name, &f->info.periodNumerator, &f->info.periodDenominator);
	while ((c = getc(f->raw)) != EOF) {
		if (c != 0xFF)
			continue;
		if ((c = getc(f->raw)) != 0xD8) {
			if (c == 0xFF)
				ungetc(c, f->raw);
			continue;
		}
		long start = ftell(f->raw) - 2;
		if (!skip_jpeg(f->raw))
			break;
		add_frame(f, (int)((int64_t)f->count * 1000 * f->info.periodNumerator / f->info.periodDenominator),
		          0, start, (int)(ftell(f->raw) - start));
	}
	const AVCodec *codec = avcodec_find_decoder(AV_CODEC_ID_MJPEG);
	f->decoder = avcodec_alloc_context3(codec);
	return avcodec_open2(f->decoder, codec, NULL) < 0 ? -1 : 0;
}

static int open_avi(MfFile *f, const char *name)
{
	if (avformat_open_input(&f->format, name, NULL, NULL) < 0 || avformat_find_stream_info(f->format, NULL) < 0)
		return -1;
	if ((f->stream = av_find_best_stream(f->format, AVMEDIA_TYPE_VIDEO, -1, -1, NULL, 0)) < 0)
		return -1;
	AVStream *stream = f->format->streams[f->stream];
	const AVCodec *codec = avcodec_find_decoder(stream->codecpar->codec_id);
	if (!codec)
		return -1;
	f->decoder = avcodec_alloc_context3(codec);
	avcodec_parameters_to_context(f->decoder, stream->codecpar);
	f->decoder->thread_count = 1;
	if (avcodec_open2(f->decoder, codec, NULL) < 0)
		return -1;
	f->info.periodNumerator = stream->avg_frame_rate.den ? stream->avg_frame_rate.den : 1;
	f->info.periodDenominator = stream->avg_frame_rate.num ? stream->avg_frame_rate.num : 25;
	AVPacket *packet = av_packet_alloc();
	int64_t first = AV_NOPTS_VALUE;
	while (av_read_frame(f->format, packet) >= 0) {
		if (packet->stream_index == f->stream) {
			int64_t pts = packet->pts != AV_NOPTS_VALUE ? packet->pts : packet->dts;
			if (first == AV_NOPTS_VALUE)
				first = pts;
			add_frame(f, (int)av_rescale_q(pts - first, stream->time_base, (AVRational){1, 1000}), pts, 0, 0);
		}
		av_packet_unref(packet);
	}
	av_packet_free(&packet);
	return 0;
}

/* Decodes frame i into the caller's BGR24 buffer (NULL: only its size is learnt). */
static int decode(MfFile *f, int i, unsigned char *buffer)
{
	AVPacket *packet = av_packet_alloc();
	AVFrame *frame = av_frame_alloc();
	int result = NO_FRAME;
	avcodec_flush_buffers(f->decoder);
	if (f->raw) {
		if (av_new_packet(packet, f->size[i]) == 0 && fseek(f->raw, f->offset[i], SEEK_SET) == 0 &&
		    fread(packet->data, 1, f->size[i], f->raw) == (size_t)f->size[i])
			avcodec_send_packet(f->decoder, packet);
	} else if (av_seek_frame(f->format, f->stream, f->pts[i], AVSEEK_FLAG_BACKWARD) >= 0) {
		while (av_read_frame(f->format, packet) >= 0) {
			int64_t pts = packet->pts != AV_NOPTS_VALUE ? packet->pts : packet->dts;
			if (packet->stream_index == f->stream && pts >= f->pts[i]) {
				avcodec_send_packet(f->decoder, packet);
				break;
			}
			av_packet_unref(packet);
		}
	}
	avcodec_send_packet(f->decoder, NULL);
	if (avcodec_receive_frame(f->decoder, frame) == 0) {
		if (!f->info.width) {
			f->info.width = frame->width;
			f->info.height = frame->height;
		}
		if (buffer) {
			f->scaler = sws_getCachedContext(f->scaler, frame->width, frame->height, frame->format,
			                                 f->info.width, f->info.height, AV_PIX_FMT_BGR24, SWS_BILINEAR, NULL, NULL, NULL);
			uint8_t *planes[1] = {buffer};
			int strides[1] = {3 * f->info.width};
			sws_scale(f->scaler, (const uint8_t *const *)frame->data, frame->linesize, 0, frame->height, planes, strides);
		}
		result = 0;
	}
	av_frame_free(&frame);
	av_packet_free(&packet);
	return result;
}

int MF_Close(int id)
{
	MfFile *f = file_of(id);
	if (!f)
		return -1;
	if (f->format)
		avformat_close_input(&f->format);
	if (f->raw)
		fclose(f->raw);
	avcodec_free_context(&f->decoder);
	sws_freeContext(f->scaler);
	free(f->time);
	free(f->pts);
	free(f->offset);
	free(f->size);
	memset(f, 0, sizeof *f);
	return 0;
}

int MF_Open(const char *name)
{
	int id;
	av_log_set_level(AV_LOG_QUIET);
	for (id = 0; id < MAX_FILES && files[id].used; id++)
		;
	if (id == MAX_FILES || !name)
		return -1;
	MfFile *f = &files[id];
	memset(f, 0, sizeof *f);
	f->used = 1;
	const char *dot = strrchr(name, '.');
	int opened = (dot && strcasecmp(dot, ".m4v") == 0) ? open_m4v(f, name) : open_avi(f, name);
	if (opened < 0 || (f->count > 0 && !f->info.width && decode(f, 0, NULL) < 0)) {
		MF_Close(id);
		return -1;
	}
	if (f->count > 0)
		f->info.duration = f->time[f->count - 1] + 1000 * f->info.periodNumerator / f->info.periodDenominator;
	return id;
}

int MF_GetInfo(int id, VideoInfo *info)
{
	MfFile *f = file_of(id);
	if (!f || !info)
		return -1;
	*info = f->info;
	return 0;
}

/* Every frame of these files is a key frame, so a fast and a fine seek reach the same frame: the
 * one shown at that time. */
static int seek(int id, int time)
{
	MfFile *f = file_of(id);
	if (!f)
		return -1;
	if (time <= 0) {
		f->current = 0;
		f->position = 0;
		return 0;
	}
	if (f->count == 0 || time >= f->info.duration)
		return NO_FRAME;
	int i = f->count - 1;
	while (i > 0 && f->time[i] > time)
		i--;
	f->current = i;
	f->position = f->time[i];
	return f->position;
}

int MF_SetSeekFine(int id, int time) { return seek(id, time); }

int MF_SetSeekFast(int id, int time) { return seek(id, time); }

int MF_GetSeek(int id)
{
	MfFile *f = file_of(id);
	return f ? f->position : -1;
}

int MF_GetFrame(int id, unsigned char *buffer, int deinterlace)
{
	MfFile *f = file_of(id);
	if (!f)
		return -1;
	if (f->current >= f->count || !buffer)
		return NO_FRAME;
	if (decode(f, f->current, buffer) < 0)
		return NO_FRAME;
	f->position = f->time[f->current++];
	return 0;
}
