/*
 * Base view for export dialogs: it holds an enabled flag and an image selection for subclasses,
 * and its Export hook returns true unless overridden.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Framework;

namespace ZenlaDex.Framework
{
	public class ExportOptionDlg : BaseComponentView
	{
		ZenlaDex.Pacs.ImageDisplay.ISelection selectionInterface;
		protected bool isEnabled = true;
		
		public ExportOptionDlg()
	{}

	public virtual bool Export()
	{
		return true;
	}

	public bool IsEnabled
	{
		get { return isEnabled; }
		set { isEnabled = value; } 
	}

	/// <summary>
	/// Each of the ten characters, the dot included, becomes an underscore, so "a.b:c" yields
	/// "a_b_c"; a null path throws at the first Replace.
	/// </summary>
	public string ReplaceInvalidFolderSymbols(string strPath)
	{
		strPath = strPath.Replace('.', '_');
		strPath = strPath.Replace('/', '_');
		strPath = strPath.Replace('\\', '_');
		strPath = strPath.Replace(':', '_');
		strPath = strPath.Replace('*', '_');
		strPath = strPath.Replace('?', '_');
		strPath = strPath.Replace('|', '_');
		strPath = strPath.Replace('"', '_');
		strPath = strPath.Replace('<', '_');
		strPath = strPath.Replace('>', '_');
		return strPath;
	}

	public ZenlaDex.Pacs.ImageDisplay.ISelection SelectionInterface
	{
		get{ return selectionInterface; }
		set{ selectionInterface = value;}
	}

	}
}
