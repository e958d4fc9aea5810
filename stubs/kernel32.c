/*
 * Stand-in for the few Windows kernel32.dll calls that WELVIZA Glide's guide and self-test make,
 * so that they run on Linux under Mono. The test build compiles it with gcc into the test output
 * as libkernel32.so, beside a WELVIZA.Glide.exe.config that maps kernel32.dll to it.
 */
#include <stdint.h>
#include <sys/syscall.h>
#include <unistd.h>

static char moduleImage;

/* The same thread ids as the user32 stand-in's message queues use. */
uint32_t GetCurrentThreadId(void) { return (uint32_t)syscall(SYS_gettid); }

/* Only the program's own module is asked for (a null name). */
void *GetModuleHandleW(const uint16_t *moduleName) { return moduleName ? 0 : &moduleImage; }

/* The process's standard output stands for the parent's console. */
int32_t AttachConsole(int32_t processId) { (void)processId; return 1; }

int32_t AllocConsole(void) { return 1; }
