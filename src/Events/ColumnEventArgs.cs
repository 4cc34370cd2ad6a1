/*
 * Carries which kind of column change a ColumnEventHandler reports; the kind is fixed at
 * construction.
 */
using System;

namespace XPTable.Events
{
    public class ColumnEventArgs : EventArgs
    {
        private ColumnEventType theEventType;

        public ColumnEventArgs( ColumnEventType _eventType )
        {
            theEventType = _eventType;
        }

        public ColumnEventType EventType
        {
            get { return theEventType; }
        }
    }
}
