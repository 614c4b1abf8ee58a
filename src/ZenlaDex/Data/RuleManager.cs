/*
 * Tracks broken business rules and raises events as validation state changes. Plain checks keep a
 * set of broken BusinessRule objects that decides IsValid and drives Validated and Invalidated.
 * DataColumn and DataRow checks instead write failed rule names into the row's column error or row
 * error text, one name per line, and may revert or prompt about a proposed column value.
 * Registered validators are only collected in Validators; nothing here runs them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ZenlaDex.Data
{
	public class RuleManager
	{
		public delegate void BrokenRuleEventHandler(object sender, BrokenRuleEventArgs e);
		public delegate void ColumnValidationEventHandler(object sender, ColumnValidationEventArgs e);
		public delegate void RowValidationEventHandler(object sender, RowValidationEventArgs e);

		#region Properties

		/// <summary>
		/// Only the CheckRule overloads taking a plain name or a BusinessRule change this set, so
		/// column and row failures never affect IsValid.
		/// </summary>
		[NonSerialized]
		BusinessRuleCollection	brokenRules = new BusinessRuleCollection();

		[NonSerialized]
		ValidatorCollection	validators = new ValidatorCollection();

		private System.ComponentModel.Container components = null;

		[Browsable(false)]
		public bool IsValid
		{
			get 
			{
				return (brokenRules.Count <= 0);
			}
		}

		public ValidatorCollection Validators
		{
			get
			{
				return this.validators;
			}
			set
			{
				this.validators = value;
			}
		}
		#endregion

		#region Events
		public event EventHandler Validated = null; 
		public event EventHandler Invalidated = null;
		public event BrokenRuleEventHandler RuleBroken = null;
		public event BrokenRuleEventHandler RuleFixed = null;

		public event ColumnValidationEventHandler ColumnValidationAlert = null;
		public event ColumnValidationEventHandler ColumnValidationPrompt = null;
		public event ColumnValidationEventHandler ColumnRejected = null;
		public event ColumnValidationEventHandler ColumnFixed = null;
		#endregion

		#region Constructors & Destructors
		public RuleManager()
		{
			InitializeComponent();
		}
		#endregion

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null) 
				{
					this.components.Dispose();
				}
			}
		}

		#region Register Validators
		public void RegisterValidator(DataColumn dataColumn, ColumnValidatorDelegate validator)
		{
			validators.Add(new ColumnValidator(dataColumn, validator));
		}

		public void RegisterValidator(DataTable dataTable, RowValidatorDelegate validator)
		{
			validators.Add(new RowValidator(dataTable, validator));
		}

		public void RegisterValidator(DocumentValidatorDelegate validator)
		{
			validators.Add(new DocumentValidator(validator));
		}

		public void UnRegisterValidator(int index)
		{
			validators.RemoveAt(index);
		}
		#endregion

		#region Evaluate Rules
		public bool CheckRule(string name, bool condition)
		{
			BusinessRule	rule = new BusinessRule(name);
			return CheckRule(rule, condition);
		}

		/// <summary>
		/// Removes the rule on success or adds it on failure, then raises RuleFixed or RuleBroken;
		/// condition is returned unchanged so calls can sit inside if statements.
		/// </summary>
		public bool CheckRule(BusinessRule rule, bool condition)
		{
			if (condition)
			{
				brokenRules.Remove(rule);
				
				if (RuleFixed != null)
				{
					RuleFixed(this, new BrokenRuleEventArgs(rule));
				}

				// Was state just restored to valid?
				if (this.IsValid)
				{
					if (Validated != null)
					{
						Validated(this, new EventArgs());
					}
				}
			}
			else
			{
				// Was state valid just before this broken rule?
				bool	isValid = this.IsValid;

				// Invalidated follows only when this add takes the set from empty to non-empty;
				// further failures while already invalid raise RuleBroken alone.
				brokenRules.Add(rule);
				
				if (RuleBroken != null)
				{
					RuleBroken(this, new BrokenRuleEventArgs(rule));
				}

				// Was state valid, but is now invalid?
				if (isValid && !this.IsValid)
				{
					if (Invalidated != null)
					{
						Invalidated(this, new EventArgs());
					}
				}
			}

			return condition;
		}

		/// <summary>
		/// Prompt lets handlers refuse a failing value, Reject always reverts a failing value, and
		/// Alert records the rule name in the column error text; a passing check under Prompt or
		/// Reject does nothing.
		/// </summary>
		public bool CheckRule(string name, DataColumnChangeEventArgs e, bool condition, ValidationAction action)
		{
			BusinessRule	rule = new BusinessRule("Table:" + e.Row.Table.ToString() + " Row:" + e.Row.ToString() + " Column:" + e.Column.ToString());
			string			errorMessage;
			ColumnValidationEventArgs	evt;

			switch (action)
			{
				case ValidationAction.Prompt:
					if (!condition)
					{
						evt = new ColumnValidationEventArgs(name, e.Row, e.Column, e.ProposedValue);
						if (ColumnValidationPrompt != null)
						{
							ColumnValidationPrompt(this, evt);
						}
						// A ColumnValidationPrompt handler sets Cancel to refuse the value;
						// ColumnRejected then receives args still holding the refused proposed
						// value.
						if (evt.Cancel)
						{
							e.ProposedValue = e.Row[e.Column];
							if (ColumnRejected != null)
							{
								ColumnRejected(this, evt);
							}
						}
					}
					break;

				case ValidationAction.Reject:
					if (!condition)
					{
						e.ProposedValue = e.Row[e.Column];
						evt = new ColumnValidationEventArgs(name, e.Row, e.Column, e.ProposedValue);
						if (ColumnRejected != null)
						{
							ColumnRejected(this, evt);
						}
					}
					break;

				case ValidationAction.Alert:
					// The column error text holds rule names separated by Environment.NewLine, and
					// a name is appended only if it is not already a whole line, so text
					// "Required" failing "MaxLength" becomes "Required", a newline, "MaxLength".
					errorMessage = e.Row.GetColumnError(e.Column);
					evt = new ColumnValidationEventArgs(name, e.Row, e.Column, e.ProposedValue);
					if (condition)
					{
						// This is a substring test, while RemoveRule drops only exact whole-line
						// matches, so a name found solely inside a longer name leaves the text
						// unchanged.
						if (errorMessage.IndexOf(name) >= 0)
						{
							e.Row.SetColumnError(e.Column, RemoveRule(errorMessage, name));
						}

						if (ColumnFixed != null)
						{
							ColumnFixed(this, evt);
						}
	
					}
					else
					{
						// Was state valid just before this broken rule?
						bool	isValid = this.IsValid;

						if (errorMessage == "")
						{
							e.Row.SetColumnError(e.Column, name);
						}
						else if (Array.IndexOf(Regex.Split(errorMessage, Environment.NewLine), name) < 0)
						{
							e.Row.SetColumnError(e.Column, errorMessage + Environment.NewLine + name);
						}

						if (ColumnValidationAlert != null)
						{
							ColumnValidationAlert(this, evt);
						}
												
						// Was state valid, but is now invalid?
						if (isValid && e.Column.Table.HasErrors)
						{
							if (Invalidated != null)
							{
								this.Invalidated(this, new EventArgs());
							}
						}
					}
					break;
			}

			return condition;
		}

		/// <summary>
		/// Row-level counterpart of the Alert action: failing names accumulate in RowError, one per
		/// line without duplicates, and a pass removes the name and raises RuleFixed with a new
		/// BusinessRule for it.
		/// </summary>
		public bool CheckRule(string name, DataRow row, bool condition)
		{
			BusinessRule	rule = new BusinessRule("Table:" + row.Table.ToString() + " Row:" + row.ToString());
			string	rowError = row.RowError;

			if (condition)
			{
				if (rowError.IndexOf(name) >= 0)
				{
					row.RowError = RemoveRule(rowError, name);
				}
						
				if (RuleFixed != null)
				{
					RuleFixed(this, new BrokenRuleEventArgs(new BusinessRule(name)));
				}
			}
			else
			{
				// Was state valid just before this broken rule?
				bool	isValid = this.IsValid;

				if (rowError == "")
				{
					row.RowError = name;
				}
				else if (Array.IndexOf(Regex.Split(rowError, Environment.NewLine), name) < 0)
				{
					row.RowError = rowError + Environment.NewLine + name;
				}

				// Was state valid, but is now invalid?
				if (isValid && row.Table.HasErrors)
				{
					if (Invalidated != null)
					{
						this.Invalidated(this, new EventArgs());
					}
				}
			}

			return condition;
		}

		/// <summary>
		/// Padding the text with newlines lets the first and last entries match the same
		/// newline-name-newline pattern, and the index found in the padded text equals the name's
		/// start in the original; removing B from A, B, C joined by CRLF finds index 3 in both,
		/// leaving A, two separators, C, which the Replace collapses to A, newline, C.
		/// </summary>
		private string RemoveRule(string rules, string rule)
		{
			string[]	rl = Regex.Split(rules, Environment.NewLine);
			foreach (string currentRule in rl)
			{
				if (currentRule == rule)
				{
					rules = rules.Remove((Environment.NewLine + rules + Environment.NewLine).IndexOf(Environment.NewLine + currentRule + Environment.NewLine), currentRule.Length);
					rules = rules.Replace(Environment.NewLine + Environment.NewLine, Environment.NewLine);
					if (rules.StartsWith(Environment.NewLine))
					{
						// A removed first or last entry leaves a separator at the edge, which
						// these two steps strip.
						rules = rules.Substring(2, rules.Length - 2);
					}
					if (rules.EndsWith(Environment.NewLine))
					{
						rules = rules.Substring(0, rules.Length - 2);
					}
				}
			}

			return rules;
		}
		#endregion	

		#region Overrides
		public override string ToString()
		{
			return this.GetType().ToString() + " " + this.brokenRules.Count.ToString() + " Broken Rules";
		}

		#endregion

		#region Windows Component Stuff
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
