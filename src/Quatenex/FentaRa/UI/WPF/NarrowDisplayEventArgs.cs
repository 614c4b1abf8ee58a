namespace Quatenex.FentaRa.UI.WPF
{
}
