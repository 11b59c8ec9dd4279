/*
 * Publishes tagged notifications to subscribed handlers: subscribers attach through the Notify
 * event, whose accessors update the shared _Notify delegate without locking, and RaiseNotify
 * invokes the current subscriber list synchronously on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ZalmeLor
{
    public class Notifier
    {
        event EventHandler<NotificationEventArgs> _Notify;
        public event EventHandler<NotificationEventArgs> Notify
        {
            add
            {
                EventHandler<NotificationEventArgs> handler;
                EventHandler<NotificationEventArgs> original;
                // Retries until no other thread changed _Notify between the read and the
                // compare-exchange, so concurrent subscriptions or removals are not lost.
                do
                {
                    original = _Notify;
                    handler = (EventHandler<NotificationEventArgs>)Delegate.Combine(original, value);
                } while(Interlocked.CompareExchange(ref _Notify, handler, original) != original);
            }
            remove
            {
                EventHandler<NotificationEventArgs> handler;
                EventHandler<NotificationEventArgs> original;
                do
                {
                    original = _Notify;
                    handler = (EventHandler<NotificationEventArgs>)Delegate.Remove(original, value);
                } while (Interlocked.CompareExchange(ref _Notify, handler, original) != original);
            }
        }

        public void RaiseNotify(NotificationEventArgs e)
        {
            // Reads the field once so a concurrent removal of the last handler cannot make it null
            // between the check and the call.
            EventHandler<NotificationEventArgs> handler = _Notify;
            if (handler != null)
                handler(this, e);
        }

        public class NotificationEventArgs : EventArgs
        {
            public string Tag { private set; get; }
            public Object Data {private set; get; }
            public Action<Object> Callback { private set; get; }

            /// <summary>
            /// Callback stays null unless a caller supplies one.
            /// </summary>
            public NotificationEventArgs(string tag, Object data, Action<Object> callback = null)
            {
                Tag = tag;
                Data = data;
                Callback = callback;
            }
        }
    }
}
