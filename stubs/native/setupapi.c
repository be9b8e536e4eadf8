/* Stand-in for Windows SetupAPI (the four SetupDi* calls the scanner library makes) and kernel32's
 * GetLastError. It is not SetupAPI: the device list is one "USB" root hub plus a device of class
 * "Image" for each name in the environment variable SETUPAPI_IMAGE_DEVICES (names separated by ';'),
 * all present. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 4)
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint64_t Data4; } GUID;
typedef struct { int32_t cbSize; GUID ClassGuid; uint32_t DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;
#pragma pack(pop)

enum { SPDRP_DEVICEDESC = 0, SPDRP_CLASS = 7, ERROR_NO_MORE_ITEMS = 259, ERROR_INSUFFICIENT_BUFFER = 122,
       ERROR_INVALID_DATA = 13 };

typedef struct { int count; char **names, **classes; } DeviceList;

static uint32_t last_error;

uint32_t GetLastError(void) { return last_error; }

static void add(DeviceList *list, const char *name, const char *class_name)
{
    list->names = realloc(list->names, (list->count + 1) * sizeof(char *));
    list->classes = realloc(list->classes, (list->count + 1) * sizeof(char *));
    list->names[list->count] = strdup(name);
    list->classes[list->count++] = strdup(class_name);
}

void *SetupDiGetClassDevsA(void *class_guid, const char *enumerator, void *parent, uint32_t flags)
{
    (void)class_guid; (void)enumerator; (void)parent; (void)flags;
    DeviceList *list = calloc(1, sizeof *list);
    add(list, "USB Root Hub", "USB");
    const char *env = getenv("SETUPAPI_IMAGE_DEVICES");
    char *names = strdup(env ? env : ""), *save = NULL;
    for (char *name = strtok_r(names, ";", &save); name; name = strtok_r(NULL, ";", &save))
        add(list, name, "Image");
    free(names);
    return list;
}

void *SetupDiGetClassDevs(void *class_guid, const char *enumerator, void *parent, uint32_t flags)
{
    return SetupDiGetClassDevsA(class_guid, enumerator, parent, flags);
}

int SetupDiEnumDeviceInfo(DeviceList *list, int index, SP_DEVINFO_DATA *data)
{
    if (index < 0 || index >= list->count) {
        last_error = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    data->DevInst = (uint32_t)index;
    return 1;
}

int SetupDiGetDeviceRegistryPropertyA(DeviceList *list, SP_DEVINFO_DATA *data, int property, uint32_t *reg_type,
                                      char *buffer, int size, int *required)
{
    (void)reg_type;
    const char *value = property == SPDRP_CLASS ? list->classes[data->DevInst]
                      : property == SPDRP_DEVICEDESC ? list->names[data->DevInst] : NULL;
    if (!value) {
        last_error = ERROR_INVALID_DATA;
        return 0;
    }
    int needed = (int)strlen(value) + 1;
    if (required)
        *required = needed;
    if (!buffer || size < needed) {
        last_error = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memcpy(buffer, value, needed);
    return 1;
}

int SetupDiGetDeviceRegistryProperty(DeviceList *list, SP_DEVINFO_DATA *data, int property, uint32_t *reg_type,
                                     char *buffer, int size, int *required)
{
    return SetupDiGetDeviceRegistryPropertyA(list, data, property, reg_type, buffer, size, required);
}

int SetupDiDestroyDeviceInfoList(DeviceList *list)
{
    if (!list || list == (DeviceList *)-1)
        return 0;
    for (int i = 0; i < list->count; i++) {
        free(list->names[i]);
        free(list->classes[i]);
    }
    free(list->names);
    free(list->classes);
    free(list);
    return 1;
}
