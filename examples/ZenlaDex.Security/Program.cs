/*
 * Prints the size of each of the three function catalogues and the index of one name in the user
 * catalogue. It then builds a login event with a "demo" initiator and a UTC timestamp. The event
 * goes to whatever handler the factory creates.
 */
using System;
using ZenlaDex.Security.AccessControl;
using ZenlaDex.Security.AccessControl.DataAccess;
using ZenlaDex.Security.Audit;
using Quatenex.Healthcare.AuditEventLogger;

// Looks up a permission name in the function catalogues and sends a
// login audit event through the handler the audit factory configures.
class Program
{
    static void Main(string[] args)
    {
        // The first argument, when given, replaces the default name looked up.
        string name = args.Length > 0 ? args[0] : "ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD";
        Console.WriteLine("user functions: {0}, study functions: {1}, teaching functions: {2}",
            FunctionNameList.ForType(FunctionType.User).Count, FunctionNameList.ForType(FunctionType.Study).Count,
            FunctionNameList.ForType(FunctionType.Teaching).Count);
        int index = FunctionNameMap.IndexOf(FunctionType.User, name);
        Console.WriteLine("{0}: index {1} in the user catalogue", name, index);

        var audit = new UserAuthenticationEvent { initiator = new Initiator { userId = "demo" }, timeStamp = DateTime.UtcNow };
        // The details must be set before handleEvent is called so that the event sent carries the
        // action and outcome.
        audit.setDetails(UserAuthenticationEventAction.Login, "example login", OutCome.Success);
        AuditHandlerFactory.CreateAuditEventHandler().handleEvent(audit);
        Console.WriteLine("sent: {0}", audit);
    }
}
