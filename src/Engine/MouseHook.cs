namespace Glide.Engine
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Glide.Core;

    internal sealed class MouseHook : IDisposable
    {
        private const uint WM_QUIT = 0x0012u;
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x0200;
        private readonly Func<NativeMethods.MSLLHOOKSTRUCT, bool> handler;
        private readonly ManualResetEventSlim readyEvent = new ManualResetEventSlim(false);
        private Thread thread;
        private uint threadId;
        private nint hookHandle = IntPtr.Zero;
        /// <summary>
        /// The delegate is kept in a field so it stays reachable while native code holds a pointer
        /// to it. If it were collected, the hook would call into a freed delegate.
        /// </summary>
        private NativeMethods.HookProc hookProc;
        private bool installed;
        private int lastError;

        public MouseHook(Func<NativeMethods.MSLLHOOKSTRUCT, bool> handler)
        {
            this.handler = handler;
        }

        public bool IsInstalled()
        {
            return this.installed;
        }

        public int LastError()
        {
            return this.lastError;
        }

        public bool Start()
        {
            // The hook thread is created only once. Later calls just report its outcome, and
            // nothing restarts it after Dispose.
            if (this.thread != null)
            {
                return this.IsInstalled();
            }

            this.thread = new Thread(this.HookThreadProc)
            {
                IsBackground = true,
                Name = @"MouseHook"
            };
            this.thread.SetApartmentState(ApartmentState.STA);
            this.thread.Start();
            if (!this.readyEvent.Wait(3000))
            {
                this.installed = false;
                this.lastError = 0;
            }
            return this.IsInstalled();
        }

        private void HookThreadProc()
        {
            this.threadId = NativeMethods.GetCurrentThreadId();
            hookProc = HookCallback;
            // The low-level hook calls back on this thread, so the thread must keep pumping
            // messages in the loop below or no moves are delivered.
            hookHandle = NativeMethods.SetWindowsHookEx(WH_MOUSE_LL, hookProc,
                NativeMethods.GetModuleHandle(null), 0u);
            this.installed = hookHandle != IntPtr.Zero;
            // The error is read straight after SetWindowsHookEx, before any other call can
            // overwrite the thread's last error.
            this.lastError = Marshal.GetLastWin32Error();
            // The event is set on failure too, so Start returns at once instead of waiting out its
            // timeout.
            readyEvent.Set();
            if (!this.installed)
            {
                return;
            }

            try
            {
                NativeMethods.MSG msg;
                // GetMessage returns 0 for WM_QUIT and -1 on error. Either ends the loop, and the
                // finally block then unhooks on this thread.
                while (NativeMethods.GetMessage(out msg, IntPtr.Zero, 0, 0) > 0)
                {
                    NativeMethods.TranslateMessage(ref msg);
                    NativeMethods.DispatchMessage(ref msg);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(@"MouseHook.Loop", e);
            }
            finally
            {
                if (hookHandle != IntPtr.Zero)
                {
                    NativeMethods.UnhookWindowsHookEx(hookHandle);
                    hookHandle = IntPtr.Zero;
                }
            }
        }

        private nint HookCallback(int code, nint wParam, nint lParam)
        {
            // Negative codes must go straight to CallNextHookEx, and only mouse moves are passed
            // to the handler.
            if (code >= 0 && wParam == WM_MOUSEMOVE)
            {
                try
                {
                    var data = (NativeMethods.MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(NativeMethods.MSLLHOOKSTRUCT));
                    if (this.handler(data))
                    {
                        // A nonzero return drops this move, so neither later hooks nor the target
                        // window see it.
                        return (nint)1;
                    }
                }
                catch (Exception e)
                {
                    // If the handler throws, the error is logged and the move is passed on
                    // unchanged.
                    Logger.LogError(@"MouseHook.Callback", e);
                }
            }
            return NativeMethods.CallNextHookEx(hookHandle, code, wParam, lParam);
        }

        public void Dispose()
        {
            if (threadId != 0)
            {
                // WM_QUIT ends the hook thread's message loop, and that thread's finally block
                // does the unhooking.
                NativeMethods.PostThreadMessage(threadId, WM_QUIT, IntPtr.Zero, IntPtr.Zero);
                threadId = 0;
            }
            try
            {
                readyEvent.Dispose();
            }
            catch
            {
            }
        }
    }
}
