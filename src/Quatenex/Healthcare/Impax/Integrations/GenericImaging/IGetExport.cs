namespace Quatenex.Healthcare.Impax.Integrations.GenericImaging
{
    /// <summary>
    /// One export of headers and/or frames from the image engine to a writer. (The same interface stands at the top of
    /// SharedMemory.cs, which is not built with the rest of the native bridge; this is the copy built.)
    /// </summary>
    public interface IGetExport
    {
        void Start(IWriter writer, ObjectIdentifiers[] objectIdentifiers, bool strictReturnOrder);
        void Cancel();
    }
}
