/*
 * Stand-in for the native AndroidAccessorySDK library and for the USB cameras attached to this
 * machine. It exports only the entry points that 004's wrapper classes reach through
 * USBDeviceManager, USBDeviceList, USBDevice and AccessoryIdentifiers (the StringList and Int8List
 * imports are not exported and fail only when called).
 *
 * The USB bus is a text file, read again on every call: by default "usb-devices.txt" beside this
 * library, or the file named by the environment variable ANDROID_ACCESSORY_DEVICES. One device a
 * line, fields separated by blanks:
 *
 *     vendor-id product-id serial accessory-protocol
 *     0x0E8D    0x2008     BW600A1 2
 *
 * Ids are read as C integers (0x... hex or decimal). accessory-protocol is the Android accessory
 * protocol version the device answers with; 0 means it does not support accessory mode. Lines
 * starting with '#' and empty lines are skipped. A missing file is a bus with no devices.
 *
 * EnableAccessoryMode rewrites the device's line as the device re-enumerated in accessory mode:
 * Google's accessory ids 0x18D1:0x2D00, the same serial, and after a tab the manufacturer and model
 * of the identifiers it was given (tab-separated). ListAccessories lists the devices with those
 * ids.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ACCESSORY_VID 0x18D1
#define ACCESSORY_PID 0x2D00
#define ACCESSORY_PID_LAST 0x2D05

typedef struct {
  int vendor_id, product_id, location_id, protocol;
  char serial[64], manufacturer[128], model[128];
} USBDevice;

typedef struct {
  char *manufacturer, *model, *description, *version, *uri, *serial;
} AccessoryIdentifiers;

typedef struct {
  USBDevice *items;
  int count;
} USBDeviceList;

typedef struct {
  int unused;
} USBDeviceManager;

/* The managed side's exception callbacks (SWIG's runtime protocol). */
typedef void (*ExceptionCallback)(const char *message);
typedef void (*ExceptionArgumentCallback)(const char *message, const char *param_name);
static ExceptionArgumentCallback argument_null_callback;
static ExceptionArgumentCallback argument_out_of_range_callback;

void SWIGRegisterExceptionCallbacks_AndroidAccessorySDK(ExceptionCallback application, ExceptionCallback arithmetic,
    ExceptionCallback divide_by_zero, ExceptionCallback index_out_of_range, ExceptionCallback invalid_cast,
    ExceptionCallback invalid_operation, ExceptionCallback io, ExceptionCallback null_reference,
    ExceptionCallback out_of_memory, ExceptionCallback overflow, ExceptionCallback system) {
  /* Nothing here raises these kinds. */
}

void SWIGRegisterExceptionArgumentCallbacks_AndroidAccessorySDK(ExceptionArgumentCallback argument,
    ExceptionArgumentCallback argument_null, ExceptionArgumentCallback argument_out_of_range) {
  argument_null_callback = argument_null;
  argument_out_of_range_callback = argument_out_of_range;
}

/* Strings are returned malloc'ed, which the runtime frees after copying; the callback is not needed. */
void SWIGRegisterStringCallback_AndroidAccessorySDK(void *callback) {
}

static int null_argument(const char *message) {
  if (argument_null_callback) argument_null_callback(message, 0);
  return 0;
}

static char *copy_string(const char *s) {
  return strdup(s ? s : "");
}

/* ---- the device file ---- */

static void devices_path(char *path, size_t size) {
  const char *env = getenv("ANDROID_ACCESSORY_DEVICES");
  Dl_info info;
  if (env && *env) {
    snprintf(path, size, "%s", env);
  } else if (dladdr((void *)devices_path, &info) && info.dli_fname && strrchr(info.dli_fname, '/')) {
    snprintf(path, size, "%.*s/usb-devices.txt", (int)(strrchr(info.dli_fname, '/') - info.dli_fname), info.dli_fname);
  } else {
    snprintf(path, size, "usb-devices.txt");
  }
}

typedef struct {
  char **lines;      /* every line of the file, as read */
  int line_count;
  USBDevice *devices;
  int *device_line;  /* index in lines of each device */
  int device_count;
} Bus;

static int parse_device(const char *line, USBDevice *device) {
  int used = 0;
  const char *tab;
  memset(device, 0, sizeof *device);
  if (sscanf(line, "%i %i %63s %i%n", &device->vendor_id, &device->product_id, device->serial, &device->protocol, &used) < 4)
    return 0;
  tab = strchr(line + used, '\t');
  if (tab) {
    const char *model = strchr(tab + 1, '\t');
    int length = model ? (int)(model - tab - 1) : (int)strcspn(tab + 1, "\r\n");
    snprintf(device->manufacturer, sizeof device->manufacturer, "%.*s", length, tab + 1);
    if (model)
      snprintf(device->model, sizeof device->model, "%.*s", (int)strcspn(model + 1, "\t\r\n"), model + 1);
  }
  return 1;
}

static void read_bus(Bus *bus) {
  char path[4096], buffer[1024];
  FILE *file;
  memset(bus, 0, sizeof *bus);
  devices_path(path, sizeof path);
  if (!(file = fopen(path, "r")))
    return;
  while (fgets(buffer, sizeof buffer, file)) {
    const char *start = buffer + strspn(buffer, " \t");
    USBDevice device;
    bus->lines = realloc(bus->lines, (bus->line_count + 1) * sizeof *bus->lines);
    bus->lines[bus->line_count] = strdup(buffer);
    if (*start != '#' && parse_device(start, &device)) {
      device.location_id = bus->device_count + 1;
      bus->devices = realloc(bus->devices, (bus->device_count + 1) * sizeof *bus->devices);
      bus->device_line = realloc(bus->device_line, (bus->device_count + 1) * sizeof *bus->device_line);
      bus->devices[bus->device_count] = device;
      bus->device_line[bus->device_count++] = bus->line_count;
    }
    bus->line_count++;
  }
  fclose(file);
}

static int write_bus(const Bus *bus) {
  char path[4096], temp[4200];
  FILE *file;
  int i;
  devices_path(path, sizeof path);
  snprintf(temp, sizeof temp, "%s.tmp", path);
  if (!(file = fopen(temp, "w")))
    return 0;
  for (i = 0; i < bus->line_count; i++)
    fputs(bus->lines[i], file);
  if (fclose(file) != 0)
    return 0;
  return rename(temp, path) == 0;
}

static void free_bus(Bus *bus) {
  int i;
  for (i = 0; i < bus->line_count; i++)
    free(bus->lines[i]);
  free(bus->lines);
  free(bus->devices);
  free(bus->device_line);
}

static int is_accessory(const USBDevice *device) {
  return device->vendor_id == ACCESSORY_VID && device->product_id >= ACCESSORY_PID && device->product_id <= ACCESSORY_PID_LAST;
}

static void list_add(USBDeviceList *list, const USBDevice *device) {
  list->items = realloc(list->items, (list->count + 1) * sizeof *list->items);
  list->items[list->count++] = *device;
}

/* ---- AccessoryIdentifiers ---- */

void *CSharp_AndroidAccessorySDK_new_AccessoryIdentifiers___(const char *manufacturer, const char *model,
    const char *description, const char *version, const char *uri, const char *serial) {
  AccessoryIdentifiers *ids;
  if (!manufacturer || !model || !description || !version || !uri || !serial) {
    null_argument("null string");
    return 0;
  }
  ids = calloc(1, sizeof *ids);
  ids->manufacturer = strdup(manufacturer);
  ids->model = strdup(model);
  ids->description = strdup(description);
  ids->version = strdup(version);
  ids->uri = strdup(uri);
  ids->serial = strdup(serial);
  return ids;
}

char *CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Manufacturer___(AccessoryIdentifiers *ids) { return copy_string(ids ? ids->manufacturer : 0); }
char *CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Model___(AccessoryIdentifiers *ids) { return copy_string(ids ? ids->model : 0); }
char *CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Description___(AccessoryIdentifiers *ids) { return copy_string(ids ? ids->description : 0); }
char *CSharp_AndroidAccessorySDK_AccessoryIdentifiers_Version___(AccessoryIdentifiers *ids) { return copy_string(ids ? ids->version : 0); }
char *CSharp_AndroidAccessorySDK_AccessoryIdentifiers_URI___(AccessoryIdentifiers *ids) { return copy_string(ids ? ids->uri : 0); }
char *CSharp_AndroidAccessorySDK_AccessoryIdentifiers_SerialNumber___(AccessoryIdentifiers *ids) { return copy_string(ids ? ids->serial : 0); }

void CSharp_AndroidAccessorySDK_delete_AccessoryIdentifiers___(AccessoryIdentifiers *ids) {
  if (!ids) return;
  free(ids->manufacturer); free(ids->model); free(ids->description);
  free(ids->version); free(ids->uri); free(ids->serial);
  free(ids);
}

/* ---- USBDevice ---- */

void *CSharp_AndroidAccessorySDK_new_USBDevice___(void) { return calloc(1, sizeof(USBDevice)); }
void CSharp_AndroidAccessorySDK_delete_USBDevice___(USBDevice *device) { free(device); }
int CSharp_AndroidAccessorySDK_USBDevice_VendorId___(USBDevice *device) { return device->vendor_id; }
int CSharp_AndroidAccessorySDK_USBDevice_ProductId___(USBDevice *device) { return device->product_id; }
char *CSharp_AndroidAccessorySDK_USBDevice_Manufacturer___(USBDevice *device) { return copy_string(device->manufacturer); }
char *CSharp_AndroidAccessorySDK_USBDevice_Model___(USBDevice *device) { return copy_string(device->model); }
char *CSharp_AndroidAccessorySDK_USBDevice_SerialNumber___(USBDevice *device) { return copy_string(device->serial); }
int CSharp_AndroidAccessorySDK_USBDevice_LocationId___(USBDevice *device) { return device->location_id; }
int CSharp_AndroidAccessorySDK_USBDevice_AccessoryProtocolVersion___(USBDevice *device) { return device->protocol; }
unsigned int CSharp_AndroidAccessorySDK_USBDevice_SupportsAccessoryMode___(USBDevice *device) { return device->protocol > 0; }

/* ---- USBDeviceList (a vector of USBDevice) ---- */

void *CSharp_AndroidAccessorySDK_new_USBDeviceList__SWIG_0___(void) { return calloc(1, sizeof(USBDeviceList)); }

void CSharp_AndroidAccessorySDK_delete_USBDeviceList___(USBDeviceList *list) {
  if (!list) return;
  free(list->items);
  free(list);
}

unsigned int CSharp_AndroidAccessorySDK_USBDeviceList_size___(USBDeviceList *list) { return (unsigned int)list->count; }

/* Returns a copy that the caller owns, so it outlives the list. */
void *CSharp_AndroidAccessorySDK_USBDeviceList_getitemcopy___(USBDeviceList *list, int index) {
  USBDevice *copy;
  if (index < 0 || index >= list->count) {
    if (argument_out_of_range_callback) argument_out_of_range_callback(0, "index");
    return 0;
  }
  copy = malloc(sizeof *copy);
  *copy = list->items[index];
  return copy;
}

/* ---- USBDeviceManager ---- */

void *CSharp_AndroidAccessorySDK_new_USBDeviceManager___(void) { return calloc(1, sizeof(USBDeviceManager)); }
void CSharp_AndroidAccessorySDK_delete_USBDeviceManager___(USBDeviceManager *manager) { free(manager); }

void CSharp_AndroidAccessorySDK_USBDeviceManager_ListDevices___(USBDeviceManager *manager, int vendor_id, int product_id, USBDeviceList *list) {
  Bus bus;
  int i;
  if (!list) { null_argument("USBDeviceList & type is null"); return; }
  list->count = 0;
  read_bus(&bus);
  for (i = 0; i < bus.device_count; i++)
    if (bus.devices[i].vendor_id == vendor_id && bus.devices[i].product_id == product_id)
      list_add(list, &bus.devices[i]);
  free_bus(&bus);
}

void CSharp_AndroidAccessorySDK_USBDeviceManager_ListAccessories___(USBDeviceManager *manager, USBDeviceList *list) {
  Bus bus;
  int i;
  if (!list) { null_argument("USBDeviceList & type is null"); return; }
  list->count = 0;
  read_bus(&bus);
  for (i = 0; i < bus.device_count; i++)
    if (is_accessory(&bus.devices[i]))
      list_add(list, &bus.devices[i]);
  free_bus(&bus);
}

/* The device re-enumerates as an accessory: its line is rewritten with the accessory ids and the
   identifiers' manufacturer and model. Returns 0 if it does not support accessory mode, is already
   an accessory, or is no longer on the bus. */
unsigned int CSharp_AndroidAccessorySDK_USBDeviceManager_EnableAccessoryMode___(USBDeviceManager *manager, USBDevice *device, AccessoryIdentifiers *ids) {
  Bus bus;
  int i, switched = 0;
  if (!device) return null_argument("USBDevice const & type is null");
  if (!ids) return null_argument("AccessoryIdentifiers const & type is null");
  read_bus(&bus);
  for (i = 0; i < bus.device_count && !switched; i++) {
    USBDevice *d = &bus.devices[i];
    if (d->vendor_id == device->vendor_id && d->product_id == device->product_id && strcmp(d->serial, device->serial) == 0
        && d->protocol > 0 && !is_accessory(d)) {
      char line[1024];
      snprintf(line, sizeof line, "0x%04X 0x%04X %s %d\t%s\t%s\n", ACCESSORY_VID, ACCESSORY_PID, d->serial, d->protocol, ids->manufacturer, ids->model);
      free(bus.lines[bus.device_line[i]]);
      bus.lines[bus.device_line[i]] = strdup(line);
      switched = write_bus(&bus);
    }
  }
  free_bus(&bus);
  return switched;
}
