/*
 * Stand-in for Windows CE's coredll.dll (its service manager), which this machine lacks.
 * Built into libcoredll.so, where Mono finds it for "coredll.dll". It keeps a small table of
 * services, each running when the library loads, and answers the calls that
 * InTheHand.ServiceProcess.NativeMethods imports. Each GetServiceHandle opens a handle of its
 * own, which CloseHandle frees; once MAX_OPEN handles are open, no more can be opened.
 */
#include <errno.h>
#include <stdint.h>
#include <string.h>

#define IOCTL_SERVICE_START  0x1040004
#define IOCTL_SERVICE_STOP   0x1040008
#define IOCTL_SERVICE_STATUS 0x1040020
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_TOO_MANY_OPEN_FILES 4
#define ENTRY_SIZE 24
#define HANDLE_BASE 0x1000
#define MAX_OPEN 64

static struct { const char *prefix; int32_t handle; int32_t state; } services[] = {
	{ "OBX0:", 0x101, 1 },
	{ "HTP0:", 0x102, 1 },
	{ "TEL0:", 0x103, 1 },
};
#define SERVICE_COUNT (int)(sizeof(services) / sizeof(services[0]))

/* The opened handles: slot h is handle HANDLE_BASE + h, holding its service's index + 1, or 0. */
static int opened[MAX_OPEN];

static int find(intptr_t handle)
{
	if (handle >= HANDLE_BASE && handle < HANDLE_BASE + MAX_OPEN)
		return opened[handle - HANDLE_BASE] - 1;
	for (int i = 0; i < SERVICE_COUNT; i++)
		if (services[i].handle == handle) return i;
	return -1;
}

int EnumServices(uint8_t *buffer, int32_t *entries, int32_t *length)
{
	*entries = SERVICE_COUNT;
	*length = SERVICE_COUNT * ENTRY_SIZE;
	if (buffer == NULL) return 0;
	memset(buffer, 0, *length);
	for (int i = 0; i < SERVICE_COUNT; i++) {
		uint8_t *entry = buffer + i * ENTRY_SIZE;
		for (int c = 0; services[i].prefix[c] != 0 && c < 6; c++)
			entry[2 * c] = (uint8_t)services[i].prefix[c];
		memcpy(entry + 16, &services[i].handle, 4);
		memcpy(entry + 20, &services[i].state, 4);
	}
	return 1;
}

intptr_t GetServiceHandle(const char *prefix, void *dllName, void *dllBuf)
{
	for (int i = 0; i < SERVICE_COUNT; i++) {
		if (strcmp(services[i].prefix, prefix) != 0) continue;
		for (int h = 0; h < MAX_OPEN; h++)
			if (opened[h] == 0) {
				opened[h] = i + 1;
				return HANDLE_BASE + h;
			}
		errno = ERROR_TOO_MANY_OPEN_FILES;
		return -1;
	}
	errno = ERROR_FILE_NOT_FOUND;
	return -1;
}

/* Frees an opened handle; a service's own handle, as EnumServices lists it, stays valid. */
int CloseHandle(intptr_t handle)
{
	if (find(handle) < 0) return 0;
	if (handle >= HANDLE_BASE) opened[handle - HANDLE_BASE] = 0;
	return 1;
}

int ServiceIoControl(intptr_t handle, int32_t code, void *in, int32_t inSize,
	uint8_t *out, int32_t outSize, int32_t *returned, void *overlapped)
{
	int i = find(handle);
	if (i < 0) return 0;
	switch (code) {
	case IOCTL_SERVICE_START: services[i].state = 1; return 1;
	case IOCTL_SERVICE_STOP: services[i].state = 0; return 1;
	case IOCTL_SERVICE_STATUS:
		memcpy(out, &services[i].state, 4);
		*returned = 4;
		return 1;
	}
	return 0;
}

int WaitForSingleObject(intptr_t handle, int32_t milliseconds)
{
	return 0;
}
