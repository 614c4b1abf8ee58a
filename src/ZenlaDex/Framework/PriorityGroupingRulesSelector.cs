using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// A list of priority grouping rules to pick from (with check boxes or as a plain selection
	/// list), optionally shown in the rules' colours and with a last entry for the studies that
	/// no rule groups.
	/// </summary>
	public class PriorityGroupingRulesSelector : BaseComponentView
	{
		private readonly ListView listView = new ListView();
		private List<WorklistPriorityGroupingRule> rules = new List<WorklistPriorityGroupingRule>();
		private ListViewItem nonGroupedItem;
		private bool showNonGroupedOption;
		private bool displayRuleColours;
		private bool locked;
		private bool updating;

		/// <summary>
		/// Raised when an entry is checked, unchecked, selected or unselected by the user.
		/// </summary>
		public event EventHandler ItemStateChanged;

		public PriorityGroupingRulesSelector()
		{
			listView.Dock = DockStyle.Fill;
			listView.View = View.List;
			listView.FullRowSelect = true;
			listView.HideSelection = false;
			listView.ItemChecked += (sender, e) => OnItemStateChanged();
			listView.SelectedIndexChanged += (sender, e) => OnItemStateChanged();
			listView.ItemCheck += ListView_ItemCheck;
			Controls.Add(listView);
		}

		/// <summary>
		/// The rules listed, in order.
		/// </summary>
		public List<WorklistPriorityGroupingRule> Rules
		{
			get { return rules; }
			set
			{
				rules = value ?? new List<WorklistPriorityGroupingRule>();
				FillList();
			}
		}

		/// <summary>
		/// The rules checked (with check boxes) or selected (without); setting it marks exactly those.
		/// </summary>
		public List<WorklistPriorityGroupingRule> SelectedRules
		{
			get
			{
				List<WorklistPriorityGroupingRule> selected = new List<WorklistPriorityGroupingRule>();
				foreach (ListViewItem item in listView.Items)
				{
					WorklistPriorityGroupingRule rule = item.Tag as WorklistPriorityGroupingRule;
					if (rule != null && IsMarked(item))
						selected.Add(rule);
				}
				return selected;
			}
			set
			{
				updating = true;
				try
				{
					foreach (ListViewItem item in listView.Items)
					{
						WorklistPriorityGroupingRule rule = item.Tag as WorklistPriorityGroupingRule;
						if (rule != null)
							Mark(item, value != null && value.Exists(r => r.RuleRef == rule.RuleRef && r.RuleUid == rule.RuleUid));
					}
				}
				finally
				{
					updating = false;
				}
			}
		}

		/// <summary>
		/// True when every entry is marked.
		/// </summary>
		public bool AllSelected
		{
			get
			{
				foreach (ListViewItem item in listView.Items)
				{
					if (!IsMarked(item))
						return false;
				}
				return listView.Items.Count > 0;
			}
		}

		public bool CheckBoxes
		{
			get { return listView.CheckBoxes; }
			set { listView.CheckBoxes = value; }
		}

		public bool MultiSelect
		{
			get { return listView.MultiSelect; }
			set { listView.MultiSelect = value; }
		}

		public bool HideSelection
		{
			get { return listView.HideSelection; }
			set { listView.HideSelection = value; }
		}

		public BorderStyle BorderStyle
		{
			get { return listView.BorderStyle; }
			set { listView.BorderStyle = value; }
		}

		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				listView.BackColor = value;
			}
		}

		/// <summary>
		/// Whether each rule is shown in its own fore and back colours.
		/// </summary>
		public bool DisplayRuleColours
		{
			get { return displayRuleColours; }
			set
			{
				displayRuleColours = value;
				FillList();
			}
		}

		/// <summary>
		/// Whether a last entry stands for the studies no rule groups.
		/// </summary>
		public bool ShowNonGroupedOption
		{
			get { return showNonGroupedOption; }
			set
			{
				showNonGroupedOption = value;
				FillList();
			}
		}

		/// <summary>
		/// Whether the entry for the studies no rule groups is marked.
		/// </summary>
		public bool NonGroupedOptionChecked
		{
			get { return nonGroupedItem != null && IsMarked(nonGroupedItem); }
			set
			{
				if (nonGroupedItem != null)
				{
					updating = true;
					try { Mark(nonGroupedItem, value); }
					finally { updating = false; }
				}
			}
		}

		/// <summary>
		/// A locked selector shows the rules but does not let the user change the marks.
		/// </summary>
		public bool Locked
		{
			get { return locked; }
			set
			{
				locked = value;
				listView.Enabled = !value;
			}
		}

		public void SelectAll()
		{
			MarkAll(true);
		}

		public void UnSelectAll()
		{
			MarkAll(false);
		}

		/// <summary>
		/// Drops the current selection (not the check marks).
		/// </summary>
		public void CancelSelection()
		{
			listView.SelectedItems.Clear();
		}

		/// <summary>
		/// The height that shows every entry.
		/// </summary>
		public int GetMaxHeight()
		{
			int itemHeight = listView.Items.Count > 0 ? listView.GetItemRect(0).Height : Font.Height + 4;
			return itemHeight * Math.Max(1, listView.Items.Count) + 2 * SystemInformation.BorderSize.Height + 4;
		}

		/// <summary>
		/// The width that shows the longest entry.
		/// </summary>
		public int GetMaxWidth()
		{
			int width = 0;
			foreach (ListViewItem item in listView.Items)
			{
				width = Math.Max(width, TextRenderer.MeasureText(item.Text, Font).Width);
			}
			int checkBoxWidth = CheckBoxes ? 20 : 0;
			return width + checkBoxWidth + SystemInformation.VerticalScrollBarWidth + 8;
		}

		private void FillList()
		{
			updating = true;
			try
			{
				List<WorklistPriorityGroupingRule> selected = SelectedRules;
				bool nonGroupedChecked = NonGroupedOptionChecked;

				listView.BeginUpdate();
				listView.Items.Clear();
				foreach (WorklistPriorityGroupingRule rule in rules)
				{
					ListViewItem item = new ListViewItem(rule.Name) { Tag = rule };
					if (displayRuleColours)
					{
						item.ForeColor = Color.FromArgb(rule.ForeColor);
						item.BackColor = Color.FromArgb(rule.BackColor);
					}
					listView.Items.Add(item);
				}

				nonGroupedItem = null;
				if (showNonGroupedOption)
				{
					nonGroupedItem = new ListViewItem(LR.GetString("LR_NON_GROUPED"));
					listView.Items.Add(nonGroupedItem);
				}
				listView.EndUpdate();

				SelectedRules = selected;
				NonGroupedOptionChecked = nonGroupedChecked;
			}
			finally
			{
				updating = false;
			}
		}

		private void MarkAll(bool marked)
		{
			updating = true;
			try
			{
				foreach (ListViewItem item in listView.Items)
				{
					Mark(item, marked);
				}
			}
			finally
			{
				updating = false;
			}
		}

		private bool IsMarked(ListViewItem item)
		{
			return listView.CheckBoxes ? item.Checked : item.Selected;
		}

		private void Mark(ListViewItem item, bool marked)
		{
			if (listView.CheckBoxes)
				item.Checked = marked;
			else
				item.Selected = marked;
		}

		private void ListView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (locked && !updating)
			{
				e.NewValue = e.CurrentValue;
			}
		}

		private void OnItemStateChanged()
		{
			if (updating)
				return;

			EventHandler handler = ItemStateChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
