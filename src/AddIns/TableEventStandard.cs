/*
 * Keeps a multicast handler list for one event carrying TTData, and guards subscribe and
 * unsubscribe with a lock object that is created on first use. Subclasses fire the event through
 * OnEvent, which passes the sender and data to every handler attached at that moment.
 */
using System;

namespace XPTable.AddIns
{
    public abstract class TableEventStandard<TTData> where TTData : EventArgs
    {
        public delegate void Handler( object _sender, TTData _eventData );

        #region private data
        private object theLock;
        private Handler theHandlers;
        #endregion

        public event Handler Event
        {
            add
            {
                lock( Lock )
                {
                    theHandlers += value;
                }
            }
            remove
            {
                lock( Lock )
                {
                    theHandlers -= value;
                }
            }
        }

        protected TableEventStandard()
        {
        }

        protected virtual void OnEvent( object _sender, TTData _eventdata )
        {
            // The delegate is copied under the lock and invoked outside it. Handlers therefore run
            // without the lock held, and a subscription made during a call takes effect only from
            // the next raise.
            Handler handlers = null;
            lock( Lock )
            {
                handlers = theHandlers;
            }
            if( handlers != null )
            {
                handlers( _sender, _eventdata );
            }
        }

        private object Lock
        {
            get
            {
                // The lock is created lazily; CompareExchange keeps the first one stored, so
                // threads that reach it together all use the same lock object.
                if( theLock == null )
                {
                    System.Threading.Interlocked.CompareExchange( ref theLock, new object(), null );
                }
                return theLock;
            }
        }
    }
}
