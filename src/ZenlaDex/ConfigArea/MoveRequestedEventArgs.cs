using System;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// A request to move a role or user row under another role.
    /// </summary>
    public class MoveRequestedEventArgs : EventArgs
    {
        public MoveRequestedEventArgs(object movingRow, object destinationRoleRow)
        {
            MovingRow = movingRow;
            DestinationRoleRow = destinationRoleRow;
        }

        public object MovingRow { get; private set; }

        public object DestinationRoleRow { get; private set; }
    }
}
