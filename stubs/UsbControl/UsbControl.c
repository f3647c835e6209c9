/* Stand-in for UsbControl.dll, the driver of USB pan/tilt webcams that WebcamController calls.
 * Its devices are the USB capture devices of the capture-board stand-in ("USB <cameras> <name>"
 * lines of boards.txt in $CAPTURE_STUB_DIR, else ./capture), and it records each command it
 * receives as "<device> <control code>" in usb_commands.log beside that file. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NAME_SIZE 260
#define MAX_DEVICES 16

static char folder[4096];

static const char *path(const char *file, char *buffer)
{
	snprintf(buffer, 4096 + 32, "%s/%s", folder, file);
	return buffer;
}

int setupUSB(void)
{
	const char *dir = getenv("CAPTURE_STUB_DIR");
	snprintf(folder, sizeof folder, "%s", dir && *dir ? dir : "capture");
	return 1;
}

int endupUSB(void)
{
	return 1;
}

int getUsbNames(unsigned char *names, int *count)
{
	char buffer[4096 + 32], line[512];
	*count = 0;
	FILE *boards = fopen(path("boards.txt", buffer), "r");
	if (!boards)
		return 1;
	while (*count < MAX_DEVICES && fgets(line, sizeof line, boards)) {
		int cameras, used = 0;
		if (strncmp(line, "USB ", 4) != 0 || sscanf(line + 4, "%d %n", &cameras, &used) < 1)
			continue;
		line[strcspn(line, "\r\n")] = 0;
		strncpy((char *)names + *count * NAME_SIZE, line + 4 + used, NAME_SIZE - 1);
		(*count)++;
	}
	fclose(boards);
	return 1;
}

int executeCommand(int controlCode, int deviceId)
{
	char buffer[4096 + 32];
	FILE *log = fopen(path("usb_commands.log", buffer), "a");
	if (!log)
		return 0;
	fprintf(log, "%d %d\n", deviceId, controlCode);
	fclose(log);
	return 1;
}
