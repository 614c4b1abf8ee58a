/*
 * Runs a list of import commands in order as a single command, reporting the id produced by the
 * last child.
 */
using System;
using System.Collections.Generic;

namespace ZenlaDex.User.Model.Import.Commands
{
    public class Composite : IImportCommand
    {
        string id;

        public Composite()
        {
            Commands = new List<IImportCommand>();
        }

        public IdDelegate Id { get { return new IdDelegate(() => { return id; }); } }

        public IdDelegate PreviousId { get; set; }

        public ImportAction Action { get; set; }

        public void Execute(Importer importer)
        {
            foreach(var command in Commands)
            {
                // The composite's own PreviousId points at the child about to run, and afterwards
                // id takes that child's id, which the Id delegate reads on each call.
                PreviousId = command.Id;
                command.Execute(importer);
                id = command.Id();
            }
        }

        public List<IImportCommand> Commands { get; private set; }
    }
}
