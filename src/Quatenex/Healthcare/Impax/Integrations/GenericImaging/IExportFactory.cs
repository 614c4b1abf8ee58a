namespace Quatenex.Healthcare.Impax.Integrations.GenericImaging
{
    /// <summary>
    /// Creates exports of the image engine (the study image viewer is the factory).
    /// </summary>
    public interface IExportFactory
    {
        IGetExport CreateExport(ExportType exportType);
    }
}
