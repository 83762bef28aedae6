/* Stands in for user32.dll (Windows system library), only for what jobs running here call:
   RegisterWindowMessage gives the same id for the same name in every process (hash of the name in
   0xC000-0xFFFF); PostMessage to a window of this process is handed to Mono's WinForms message queue
   (System.Windows.Forms.XplatUI.PostMessage), so the window's WndProc receives it. Messages meant for
   other processes (the host's windows, BroadcastSystemMessage with BSF_IGNORECURRENTTASK, thread
   messages) have no receiver here: they are recorded in HostCalls.log and answer success, as is
   FlashWindowEx (flashing a window's caption or taskbar button), ShowWindow and SetForegroundWindow
   (bringing another process's window forward). GetLastActivePopup and GetWindowText(Length) answer for windows without popups or captions. */
#include "hostsettings.h"
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>

unsigned int RegisterWindowMessageA(const char* name) { return name && *name ? host_message_id(name) : 0; }
unsigned int RegisterWindowMessage(const char* name) { return RegisterWindowMessageA(name); }

static void record(const char* what, intptr_t target, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
    char line[256];
    snprintf(line, sizeof line, "user32 %s %ld 0x%X %ld %ld", what, (long)target, msg, (long)wParam, (long)lParam);
    host_log_call(line);
}

/* Mono's own WinForms queue, reached through the runtime's embedding API. Returns -1 when WinForms is
   not loaded, else whether the window took the message. */
static int post_to_winforms(intptr_t hwnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
    void* (*image_loaded)(const char*) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
    void* (*class_from_name)(void*, const char*, const char*) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    void* (*method_from_name)(void*, const char*, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    void* (*runtime_invoke)(void*, void*, void**, void**) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    void* (*unbox)(void*) = dlsym(RTLD_DEFAULT, "mono_object_unbox");
    void* image;
    void* klass;
    void* method;
    void* exc = NULL;
    void* result;
    int message = (int)msg;
    void* args[4] = { &hwnd, &message, &wParam, &lParam };
    if (!image_loaded || !class_from_name || !method_from_name || !runtime_invoke || !unbox) return -1;
    if (!(image = image_loaded("System.Windows.Forms"))) return -1;
    if (!(klass = class_from_name(image, "System.Windows.Forms", "XplatUI"))) return -1;
    if (!(method = method_from_name(klass, "PostMessage", 4))) return -1;
    result = runtime_invoke(method, NULL, args, &exc);
    return !exc && result && *(uint8_t*)unbox(result);
}

/* wParam and lParam as the caller declares them (Int32). */
int PostMessageA(intptr_t hWnd, unsigned int msg, int wParam, int lParam)
{
    int posted = post_to_winforms(hWnd, msg, wParam, lParam);
    if (posted >= 0) return posted;
    record("PostMessage", hWnd, msg, wParam, lParam);
    return 1;
}
int PostMessage(intptr_t hWnd, unsigned int msg, int wParam, int lParam) { return PostMessageA(hWnd, msg, wParam, lParam); }

int PostThreadMessageA(int threadId, int msg, int wParam, int lParam)
{
    record("PostThreadMessage", threadId, (unsigned int)msg, wParam, lParam);
    return 1;
}
int PostThreadMessage(int threadId, int msg, int wParam, int lParam) { return PostThreadMessageA(threadId, msg, wParam, lParam); }

long BroadcastSystemMessageA(uint32_t flags, uint32_t* recipients, unsigned int msg, unsigned int wParam, unsigned int lParam)
{
    record("BroadcastSystemMessage", recipients ? (intptr_t)*recipients : 0, msg, wParam, lParam);
    return 1;
}
long BroadcastSystemMessage(uint32_t flags, uint32_t* recipients, unsigned int msg, unsigned int wParam, unsigned int lParam)
{
    return BroadcastSystemMessageA(flags, recipients, msg, wParam, lParam);
}

int ShowWindow(intptr_t hwnd, int cmdShow)
{
    record("ShowWindow", hwnd, (unsigned int)cmdShow, 0, 0);
    return 1;
}

int SetForegroundWindow(intptr_t hwnd)
{
    record("SetForegroundWindow", hwnd, 0, 0, 0);
    return 1;
}

typedef struct { unsigned int cbSize; intptr_t hwnd; unsigned int dwFlags; unsigned int uCount; unsigned int dwTimeout; } FLASHWINFO;
int FlashWindowEx(FLASHWINFO* info)
{
    record("FlashWindowEx", info->hwnd, info->dwFlags, info->uCount, info->dwTimeout);
    return 0;
}

/* The host's windows are not here: a window has no popups of its own (Win32 then answers the window itself)
   and no caption text. */
intptr_t GetLastActivePopup(intptr_t hwnd) { return hwnd; }
int GetWindowTextLengthA(intptr_t hwnd) { return 0; }
int GetWindowTextLength(intptr_t hwnd) { return 0; }
int GetWindowTextA(intptr_t hwnd, char* text, int count) { if (count > 0) text[0] = 0; return 0; }
int GetWindowText(intptr_t hwnd, char* text, int count) { if (count > 0) text[0] = 0; return 0; }
