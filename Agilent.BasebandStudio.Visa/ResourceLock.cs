/*
 * Guards a shared resource with a named system mutex and records which thread holds it, so that
 * each thread can hold the lock only once and only the holder can release it. Acquire and Release
 * read and write the owner field only while holding a second, unnamed mutex.
 */
using System;
using System.Threading;

namespace Agilent.BasebandStudio.Visa
{
    public class ResourceLock
    {
        private Mutex _Mutex;
        private Thread _AcquiredBy;
        private Mutex _AcquiredByMutex;

        public ResourceLock(string name)
        {
            _AcquiredBy = null;
            _AcquiredByMutex = new Mutex();
            _Mutex = new Mutex(false, name);
        }

        public bool Acquire(TimeSpan timeout)
        {
            double totalMilliseconds = timeout.TotalMilliseconds;
            // Clamps the timeout to what WaitOne accepts. Anything above int.MaxValue ms waits
            // int.MaxValue, and -1 ms (Timeout.Infinite) waits forever. Any other negative value
            // becomes 0, so -5 ms only tries once.
            int waitMilliseconds = totalMilliseconds > int.MaxValue ? int.MaxValue
                : (totalMilliseconds < 0 && totalMilliseconds != Timeout.Infinite ? 0 : (int)totalMilliseconds);
            bool acquired = _Mutex.WaitOne(waitMilliseconds, false);
            if (acquired)
            {
                _AcquiredByMutex.WaitOne();
                if (_AcquiredBy == null)
                {
                    _AcquiredBy = Thread.CurrentThread;
                }
                else
                {
                    // The owner can only be set here if this same thread already holds the
                    // reentrant mutex. Undoing the extra wait makes a second Acquire return false,
                    // so a single Release frees the lock.
                    _Mutex.ReleaseMutex();
                    acquired = false;
                }
                _AcquiredByMutex.ReleaseMutex();
            }
            return acquired;
        }

        public void Release()
        {
            _AcquiredByMutex.WaitOne();
            if (_AcquiredBy == Thread.CurrentThread)
            {
                _Mutex.ReleaseMutex();
                _AcquiredBy = null;
            }
            _AcquiredByMutex.ReleaseMutex();
        }
    }
}
