/*
 * Stand-in for Windows' user32.dll, so that WELVIZA Glide's guide and self-test run on Linux
 * under Mono. The test build compiles it with gcc into the test output as libuser32.so.
 *
 * A plain model: a desktop whose size the caller sets (none at first, so GetSystemMetrics says
 * there is no screen), a cursor, the installed low-level mouse hooks, thread message queues, and
 * popup-menu windows (class #32768) with rows that the caller adds. A mouse move reaches the
 * newest hook on the hook's own thread, inside its GetMessage, and moves the cursor unless the
 * hook swallows it; SendInput's moves take the same way. The Stub* entry points are for tests only.
 */
#include <pthread.h>
#include <stdint.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define WH_MOUSE_LL 14
#define WM_QUIT 0x0012
#define WM_MOUSEMOVE 0x0200
#define MN_GETHMENU 0x01E1
#define MF_BYPOSITION 0x0400
#define MOUSEEVENTF_ABSOLUTE 0x8000
#define LLMHF_INJECTED 0x01
#define SM_CXSCREEN 0
#define SM_CYSCREEN 1
#define SM_CXVIRTUALSCREEN 78
#define SM_CYVIRTUALSCREEN 79
#define MENU_HANDLE_BASE 0x100
#define MAX_HOOKS 8
#define MAX_QUEUE 64
#define MAX_MENUS 8
#define MAX_ROWS 32

typedef intptr_t (*HOOKPROC)(int32_t code, intptr_t wParam, intptr_t lParam);
typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { POINT pt; uint32_t mouseData, flags, time; uintptr_t extraInfo; } MSLLHOOKSTRUCT;
typedef struct { intptr_t hwnd; uint32_t message; uintptr_t wParam; intptr_t lParam; uint32_t time; POINT pt; } MSG;
typedef struct { int32_t dx, dy; uint32_t mouseData, flags, time; uintptr_t extraInfo; } MOUSEINPUT;
typedef struct { uint32_t type; MOUSEINPUT mi; } INPUT;

struct hook { HOOKPROC proc; uint32_t thread; int live; };
struct posted { uint32_t thread, message; uintptr_t wParam; intptr_t lParam; };
struct move { uint32_t thread, time, flags; POINT pt; uintptr_t extraInfo; };
struct menu { int used, rows; RECT rect; int32_t height[MAX_ROWS]; uint32_t flags[MAX_ROWS]; };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static int32_t desktopWidth, desktopHeight;
static POINT cursor;
static uint32_t clockMs;
static struct hook hooks[MAX_HOOKS];
static int hookCount;
static struct posted posted[MAX_QUEUE];
static int postedCount;
static struct move moves[MAX_QUEUE];
static int moveCount, moveBusy;
static struct menu menus[MAX_MENUS];

static uint32_t current_thread(void) { return (uint32_t)syscall(SYS_gettid); }

static struct hook *newest_hook(void)
{
    for (int i = hookCount - 1; i >= 0; i--)
        if (hooks[i].live) return &hooks[i];
    return 0;
}

static struct hook *hook_of(uint32_t thread)
{
    for (int i = hookCount - 1; i >= 0; i--)
        if (hooks[i].live && hooks[i].thread == thread) return &hooks[i];
    return 0;
}

static struct menu *menu_window(intptr_t hwnd)
{
    return hwnd >= 1 && hwnd <= MAX_MENUS && menus[hwnd - 1].used ? &menus[hwnd - 1] : 0;
}

static struct menu *menu_handle(intptr_t hMenu)
{
    return menu_window(hMenu - MENU_HANDLE_BASE + 1);
}

/* Lock held. Hands the move to the newest hook's thread, or moves the cursor when none is set. */
static void queue_move(POINT pt, uint32_t time, uint32_t flags, uintptr_t extraInfo)
{
    struct hook *h = newest_hook();
    if (!h || moveCount == MAX_QUEUE) { cursor = pt; return; }
    moves[moveCount++] = (struct move){ h->thread, time, flags, pt, extraInfo };
    pthread_cond_broadcast(&changed);
}

/* Lock held. Waits until every queued move went through its hook. */
static void wait_moves(void)
{
    struct timespec deadline;
    clock_gettime(CLOCK_REALTIME, &deadline);
    deadline.tv_sec += 5;
    while ((moveCount > 0 || moveBusy) && pthread_cond_timedwait(&changed, &lock, &deadline) == 0) { }
}

void StubSetDesktop(int32_t width, int32_t height)
{
    pthread_mutex_lock(&lock);
    desktopWidth = width;
    desktopHeight = height;
    pthread_mutex_unlock(&lock);
}

/* Opens a menu window; returns its window handle. */
intptr_t StubAddMenu(int32_t left, int32_t top, int32_t right, int32_t bottom)
{
    intptr_t hwnd = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_MENUS && !hwnd; i++) {
        if (menus[i].used) continue;
        menus[i] = (struct menu){ 1, 0, { left, top, right, bottom }, { 0 }, { 0 } };
        hwnd = i + 1;
    }
    pthread_mutex_unlock(&lock);
    return hwnd;
}

/* Adds a row below the menu's last one; flags as GetMenuState gives them (MF_POPUP, MF_SEPARATOR). */
void StubAddMenuRow(intptr_t hwnd, int32_t height, uint32_t flags)
{
    pthread_mutex_lock(&lock);
    struct menu *m = menu_window(hwnd);
    if (m && m->rows < MAX_ROWS) {
        m->height[m->rows] = height;
        m->flags[m->rows++] = flags;
    }
    pthread_mutex_unlock(&lock);
}

void StubClearMenus(void)
{
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_MENUS; i++) menus[i].used = 0;
    pthread_mutex_unlock(&lock);
}

/* A move of the physical mouse at the given tick; returns once the hooks have seen it. */
void StubMouseMove(int32_t x, int32_t y, uint32_t time)
{
    pthread_mutex_lock(&lock);
    clockMs = time;
    queue_move((POINT){ x, y }, time, 0, 0);
    wait_moves();
    pthread_mutex_unlock(&lock);
}

intptr_t SetWindowsHookExW(int32_t idHook, HOOKPROC proc, intptr_t module, uint32_t thread)
{
    intptr_t handle = 0;
    (void)module;
    if (idHook != WH_MOUSE_LL || thread != 0) return 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_HOOKS && !handle; i++) {
        if (i < hookCount && hooks[i].live) continue;
        hooks[i] = (struct hook){ proc, current_thread(), 1 };
        if (i == hookCount) hookCount++;
        handle = i + 1;
    }
    pthread_mutex_unlock(&lock);
    return handle;
}

/* Moves still queued for the hook's thread pass as if it had let them through. */
int32_t UnhookWindowsHookEx(intptr_t handle)
{
    pthread_mutex_lock(&lock);
    if (handle < 1 || handle > hookCount) { pthread_mutex_unlock(&lock); return 0; }
    struct hook *h = &hooks[handle - 1];
    h->live = 0;
    int kept = 0;
    for (int i = 0; i < moveCount; i++) {
        if (moves[i].thread == h->thread && !hook_of(h->thread)) cursor = moves[i].pt;
        else moves[kept++] = moves[i];
    }
    moveCount = kept;
    pthread_cond_broadcast(&changed);
    pthread_mutex_unlock(&lock);
    return 1;
}

intptr_t CallNextHookEx(intptr_t handle, int32_t code, intptr_t wParam, intptr_t lParam)
{
    (void)handle; (void)code; (void)wParam; (void)lParam;
    return 0;
}

/* Returns 0 for WM_QUIT. Runs the thread's hook on each move queued for it meanwhile. */
int32_t GetMessageW(MSG *msg, intptr_t hwnd, uint32_t filterMin, uint32_t filterMax)
{
    uint32_t me = current_thread();
    (void)hwnd; (void)filterMin; (void)filterMax;
    pthread_mutex_lock(&lock);
    for (;;) {
        for (int i = 0; i < postedCount; i++) {
            if (posted[i].thread != me) continue;
            *msg = (MSG){ 0, posted[i].message, posted[i].wParam, posted[i].lParam, clockMs, cursor };
            for (postedCount--; i < postedCount; i++) posted[i] = posted[i + 1];
            pthread_mutex_unlock(&lock);
            return msg->message == WM_QUIT ? 0 : 1;
        }
        struct hook *h = hook_of(me);
        if (h && moveCount > 0 && moves[0].thread == me) {
            struct move m = moves[0];
            for (int i = 1; i < moveCount; i++) moves[i - 1] = moves[i];
            moveCount--;
            moveBusy = 1;
            HOOKPROC proc = h->proc;
            MSLLHOOKSTRUCT data = { m.pt, 0, m.flags, m.time, m.extraInfo };
            pthread_mutex_unlock(&lock);
            intptr_t swallowed = proc(0, WM_MOUSEMOVE, (intptr_t)&data);
            pthread_mutex_lock(&lock);
            moveBusy = 0;
            if (!swallowed) cursor = m.pt;
            pthread_cond_broadcast(&changed);
            continue;
        }
        pthread_cond_wait(&changed, &lock);
    }
}

int32_t TranslateMessage(const MSG *msg) { (void)msg; return 0; }

intptr_t DispatchMessageW(const MSG *msg) { (void)msg; return 0; }

int32_t PostThreadMessageW(uint32_t thread, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    if (postedCount < MAX_QUEUE) {
        posted[postedCount++] = (struct posted){ thread, message, wParam, lParam };
        pthread_cond_broadcast(&changed);
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Absolute moves are decoded as Windows does: pixel = n * size / 65536. */
uint32_t SendInput(uint32_t count, const INPUT *inputs, int32_t size)
{
    if (size != (int32_t)sizeof(INPUT)) return 0;
    pthread_mutex_lock(&lock);
    for (uint32_t i = 0; i < count; i++) {
        const MOUSEINPUT *mi = &inputs[i].mi;
        if (inputs[i].type != 0) continue;
        POINT pt = { cursor.x + mi->dx, cursor.y + mi->dy };
        if (mi->flags & MOUSEEVENTF_ABSOLUTE)
            pt = (POINT){ (int32_t)((int64_t)mi->dx * desktopWidth / 65536),
                          (int32_t)((int64_t)mi->dy * desktopHeight / 65536) };
        queue_move(pt, mi->time ? mi->time : clockMs, LLMHF_INJECTED, mi->extraInfo);
    }
    /* From inside a hook the moves wait until the hook returns, as on Windows. */
    if (!hook_of(current_thread())) wait_moves();
    pthread_mutex_unlock(&lock);
    return count;
}

int32_t GetSystemMetrics(int32_t index)
{
    pthread_mutex_lock(&lock);
    int32_t value = index == SM_CXSCREEN || index == SM_CXVIRTUALSCREEN ? desktopWidth
                  : index == SM_CYSCREEN || index == SM_CYVIRTUALSCREEN ? desktopHeight : 0;
    pthread_mutex_unlock(&lock);
    return value;
}

int32_t GetCursorPos(POINT *point)
{
    pthread_mutex_lock(&lock);
    *point = cursor;
    pthread_mutex_unlock(&lock);
    return 1;
}

/* Top-level windows of class #32768 after the given one: the open menus. */
intptr_t FindWindowExW(intptr_t parent, intptr_t after, const uint16_t *className, const uint16_t *windowName)
{
    static const char menuClass[] = "#32768";
    (void)windowName;
    if (parent || !className) return 0;
    for (int i = 0; i < (int)sizeof menuClass; i++)
        if (className[i] != (uint16_t)menuClass[i]) return 0;
    intptr_t found = 0;
    pthread_mutex_lock(&lock);
    for (intptr_t hwnd = after + 1; hwnd <= MAX_MENUS && !found; hwnd++)
        if (menu_window(hwnd)) found = hwnd;
    pthread_mutex_unlock(&lock);
    return found;
}

int32_t IsWindowVisible(intptr_t hwnd)
{
    pthread_mutex_lock(&lock);
    int32_t visible = menu_window(hwnd) != 0;
    pthread_mutex_unlock(&lock);
    return visible;
}

int32_t GetWindowRect(intptr_t hwnd, RECT *rect)
{
    pthread_mutex_lock(&lock);
    struct menu *m = menu_window(hwnd);
    if (m) *rect = m->rect;
    pthread_mutex_unlock(&lock);
    return m != 0;
}

intptr_t SendMessageW(intptr_t hwnd, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    (void)wParam; (void)lParam;
    pthread_mutex_lock(&lock);
    intptr_t result = message == MN_GETHMENU && menu_window(hwnd) ? hwnd - 1 + MENU_HANDLE_BASE : 0;
    pthread_mutex_unlock(&lock);
    return result;
}

int32_t GetMenuItemCount(intptr_t hMenu)
{
    pthread_mutex_lock(&lock);
    struct menu *m = menu_handle(hMenu);
    int32_t count = m ? m->rows : -1;
    pthread_mutex_unlock(&lock);
    return count;
}

/* Rows are stacked from the window's top and span its width. */
int32_t GetMenuItemRect(intptr_t hwnd, intptr_t hMenu, uint32_t item, RECT *rect)
{
    pthread_mutex_lock(&lock);
    struct menu *m = menu_handle(hMenu);
    int32_t ok = m && m == menu_window(hwnd) && item < (uint32_t)m->rows;
    if (ok) {
        int32_t top = m->rect.top;
        for (uint32_t i = 0; i < item; i++) top += m->height[i];
        *rect = (RECT){ m->rect.left, top, m->rect.right, top + m->height[item] };
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

uint32_t GetMenuState(intptr_t hMenu, uint32_t item, uint32_t flags)
{
    pthread_mutex_lock(&lock);
    struct menu *m = menu_handle(hMenu);
    uint32_t state = m && (flags & MF_BYPOSITION) && item < (uint32_t)m->rows ? m->flags[item] : 0xFFFFFFFFu;
    pthread_mutex_unlock(&lock);
    return state;
}
