/*
 * Keeps an undo/redo history of IUndoCommand objects in two stacks and exposes Undo and Redo as
 * bindable ICommands. Execute runs a new command and pushes it onto the undo stack. Undo pops it,
 * reverts it and moves it to the redo stack, while Redo re-runs it and moves it back. Every change
 * raises CanUndo and CanRedo notifications so bound controls refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace ZenlaDex.ConfigArea.Services
{
    public class UndoService : INotifyPropertyChanged
    {
        public UndoService()
        { 
            UndoCommands = new Stack<IUndoCommand>();
            RedoCommands = new Stack<IUndoCommand>();
        
            Undo = new RelayCommand(a => {
                // The CanUndo guard makes an empty history a no-op, since Stack.Pop would throw on
                // an empty stack.
                if (CanUndo)
                {
                    var command = UndoCommands.Pop();
                    command.Undo();

                    // The same instance is kept so Redo can replay it through Execute.
                    RedoCommands.Push(command);
                    OnPropertyChanged("CanUndo");
                    OnPropertyChanged("CanRedo");
                }
            });

            Redo = new RelayCommand(a =>{
                if (CanRedo)
                {
                    var redoCommand = RedoCommands.Pop();
                    redoCommand.Execute();

                    UndoCommands.Push(redoCommand);
                    OnPropertyChanged("CanUndo");
                    OnPropertyChanged("CanRedo");
                }
            });
        }
#region Properties

        public Stack<IUndoCommand> UndoCommands { get; private set;}
        public Stack<IUndoCommand> RedoCommands { get; private set; }

        public bool CanUndo
        {
            get { return UndoCommands.Count > 0; }
        }
        public bool CanRedo
        {
            get { return RedoCommands.Count > 0; }
        }

#endregion

        public void Execute(IUndoCommand command)
        {
            // A null command is ignored: nothing runs, the stacks are untouched and no
            // notification is raised.
            if (command != null)
            {
                command.Execute();
                UndoCommands.Push(command);
                // A new action drops the redo history, so commands undone earlier cannot be
                // replayed on top of it.
                RedoCommands.Clear();

                OnPropertyChanged("CanUndo");
                OnPropertyChanged("CanRedo");
            }
        }

        public ICommand Undo { get; private set; }
        public ICommand Redo { get; private set; }

        public void ClearHistory()
        {
            UndoCommands.Clear();
            RedoCommands.Clear();

            OnPropertyChanged("CanUndo");
            OnPropertyChanged("CanRedo");
        }

#region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
#endregion
    }
}
