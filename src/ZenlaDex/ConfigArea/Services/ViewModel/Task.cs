/*
 * Lists three task kinds, which are export, import and clone.
 */
namespace ZenlaDex.ConfigArea.Services.ViewModel {
	public enum Task { Export, Import, Clone };
}
