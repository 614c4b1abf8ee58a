/*
 * Business object base that wraps an EntityBase as its primary entity and serves it to data
 * binding through IListSource, forwarding GetList and ContainsListCollection to that entity. It
 * re-raises the entity's dirty and clean notifications with itself as sender. A RuleManager's
 * column events pass through with their original sender, and its validity events are passed on
 * only when the combined IsValid agrees. The base Load and Save throw, so subclasses must supply
 * them, and they can call OnSaving during a save to hand the transaction to Saving subscribers,
 * any of whom can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using ZenlaDex.Data;

namespace ZenlaDex.Business
{
	/// <summary>
	/// BusinessBase is a base class for any class providing business rule enforcement 
	/// for an EntityBase class
	/// </summary>
	public class BusinessBase : IListSource
	{
		private IContainer components;
		private EntityBase primaryEntity;

		#region Events

		public event EventHandler MadeDirty;
		public event EventHandler MadeClean;
		public event SavingEventHandler Saving;
		public event EventHandler Validated;
		public event EventHandler Invalidated;

		public event RuleManager.ColumnValidationEventHandler ColumnValidationAlert;

		/// <summary>
		/// Column handlers pass the rule manager's sender and args through unchanged, so
		/// subscribers see the manager, not this object, as sender.
		/// </summary>
		private void rulesColumnValidationAlert(object sender, ColumnValidationEventArgs e)
		{
			if (ColumnValidationAlert != null)
			{
				ColumnValidationAlert(sender, e);
			}
		}

		public event RuleManager.ColumnValidationEventHandler ColumnValidationPrompt;

		private void rulesColumnValidationPrompt(object sender, ColumnValidationEventArgs e)
		{
			if (ColumnValidationPrompt != null)
			{
				ColumnValidationPrompt(sender, e);
			}
		}

		public event RuleManager.ColumnValidationEventHandler ColumnRejected;

		private void rulesColumnRejected(object sender, ColumnValidationEventArgs e)
		{
			if (ColumnRejected != null)
			{
				ColumnRejected(sender, e);
			}
		}

		public event RuleManager.ColumnValidationEventHandler ColumnFixed;

		private void rulesColumnFixed(object sender, ColumnValidationEventArgs e)
		{
			if (ColumnFixed != null)
			{
				ColumnFixed(sender, e);
			}
		}

		public event RuleManager.RowValidationEventHandler RowValidationAlert;

		private void rulesRowValidationAlert(object sender, RowValidationEventArgs e)
		{
			if (RowValidationAlert != null)
			{
				RowValidationAlert(sender, e);
			}
		}

		public event RuleManager.RowValidationEventHandler RowValidationPrompt;

		private void rulesRowValidationAPrompt(object sender, RowValidationEventArgs e)
		{
			if (RowValidationPrompt != null)
			{
				RowValidationPrompt(sender, e);
			}
		}

		public event RuleManager.RowValidationEventHandler RowValidationRejected;

		private void rulesRowValidationRejected(object sender, RowValidationEventArgs e)
		{
			if (RowValidationRejected != null)
			{
				RowValidationRejected(sender, e);
			}
		}

		#endregion

		#region Constructors

		public BusinessBase()
			: base()
		{
			InitializeComponent();
			// The rule manager's column and validity events are connected here and move with it
			// when Rules is set. It raises no row events, so the Row* events never fire.
			connectRules(true);
		}
		#endregion

		#region Component

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
		}

		private void InitializeComponent()
		{
		}

		#endregion

		#region Properties

		[Browsable(false)]
		public bool ContainsListCollection
		{
			get 
			{
				bool returnedValue = false;

				// Reports false rather than failing when no entity is set.
				if (primaryEntity != null)
				{
					returnedValue = ((IListSource)primaryEntity).ContainsListCollection;
				}

				return returnedValue; 
			}
		}

		/// <summary>
		/// The setter's order matters: handlers leave the old manager before the swap and join the
		/// new one after it, so the old manager can no longer raise into this object. A null
		/// manager leaves nothing attached.
		/// </summary>
		[Browsable(false)]
		protected RuleManager Rules
		{
			get { return rules; }
			set
			{
				connectRules(false);
				rules = value;
				connectRules(true);
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so connectRules(true) there finds a
		/// manager to attach to.
		/// </summary>
		private RuleManager rules = new RuleManager();

		/// <summary>
		/// Detaching with new delegate instances works because delegates compare equal by target
		/// and method. Calls must be paired, because connecting twice would deliver each event
		/// twice.
		/// </summary>
		private void connectRules(bool connect)
		{
			if (rules == null)
			{
				return;
			}
			if (connect)
			{
				rules.ColumnValidationAlert += new RuleManager.ColumnValidationEventHandler(rulesColumnValidationAlert);
				rules.ColumnValidationPrompt += new RuleManager.ColumnValidationEventHandler(rulesColumnValidationPrompt);
				rules.ColumnRejected += new RuleManager.ColumnValidationEventHandler(rulesColumnRejected);
				rules.ColumnFixed += new RuleManager.ColumnValidationEventHandler(rulesColumnFixed);
				rules.Validated += new EventHandler(Rules_Validated);
				rules.Invalidated += new EventHandler(Rules_Invalidated);
			}
			else
			{
				rules.ColumnValidationAlert -= new RuleManager.ColumnValidationEventHandler(rulesColumnValidationAlert);
				rules.ColumnValidationPrompt -= new RuleManager.ColumnValidationEventHandler(rulesColumnValidationPrompt);
				rules.ColumnRejected -= new RuleManager.ColumnValidationEventHandler(rulesColumnRejected);
				rules.ColumnFixed -= new RuleManager.ColumnValidationEventHandler(rulesColumnFixed);
				rules.Validated -= new EventHandler(Rules_Validated);
				rules.Invalidated -= new EventHandler(Rules_Invalidated);
			}
		}

		[Category("Data")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("set { the Primary Entity for Binding")]
		public EntityBase PrimaryEntity
		{
			get
			{
				return primaryEntity;
			}
			set
			{
				if (primaryEntity != null)
				{
					primaryEntity.MadeDirty -= new EventHandler(onPrimaryEntityMadeDirty);
					primaryEntity.MadeClean -= new EventHandler(onPrimaryEntityMadeClean);
				}

				primaryEntity = value;

				// Handlers are detached from the previous entity before the new one is attached.
				if (primaryEntity != null)
				{

					primaryEntity.MadeDirty += new EventHandler(onPrimaryEntityMadeDirty);
					primaryEntity.MadeClean += new EventHandler(onPrimaryEntityMadeClean);
				}
			}
		}

		[Browsable(false)]
		public virtual bool IsValid
		{
			get
			{
				// Needs PrimaryEntity set, since it is dereferenced without a check. The && stops
				// early, so the entity is not asked when the rules already fail.
				bool returnedValue = Rules.IsValid && PrimaryEntity.IsValid;

				return returnedValue;
			}
		}

		[Browsable(false)]
		public virtual bool IsDirty
		{
			get
			{
				bool returnedValue = false;

				if (PrimaryEntity != null)
				{
					returnedValue = PrimaryEntity.IsDirty;
				}

				return returnedValue;
			}
		}
		#endregion

		#region Methods

		public IList GetList()
		{
			IList returnedValue = null;

			// Returns null when no entity is set.
			if (primaryEntity != null)
			{
				returnedValue = ((IListSource)primaryEntity).GetList();
			}

			return returnedValue;
		}

		/// <summary>
		/// The base Load and Save only throw, so every subclass that is loaded or saved must
		/// override them.
		/// </summary>
		public virtual int Load(Hashtable parameters)
		{
			throw new InvalidOperationException("Load must be overridden");
		}

		public virtual int Save()
		{
			throw new InvalidOperationException("Save must be overridden");
		}

		public virtual void Clear()
		{
			// Requires PrimaryEntity to be set.
			PrimaryEntity.Clear();
		}

		#endregion

		#region Event Trapping

		private void onPrimaryEntityMadeDirty(object sender, System.EventArgs e)
		{
			if (MadeDirty != null)
			{
				// A fresh EventArgs and this object as sender replace the entity's own, so
				// listeners see the business object.
				MadeDirty(this, new EventArgs());
			}
		}

		private void onPrimaryEntityMadeClean(object sender, System.EventArgs e)
		{
			if (MadeClean != null)
			{
				MadeClean(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raise the inheritors saving event for those interested to perform cascading event
		/// </summary>
		public void OnSaving(object sender, IDbTransaction trans)
		{
			// All handlers share this one args instance carrying trans, and Cancel is checked only
			// after every handler has run. Any handler that leaves Cancel set makes the save
			// throw, while with no subscribers nothing is thrown.
			SavingEventArgs e = new SavingEventArgs(trans);

			if (Saving != null)
			{
				Saving(sender, e);

				if (e.Cancel)
				{
					throw new InvalidOperationException("Linked object Save failed");
				}
			}
		}

		private void Rules_Validated(object sender, System.EventArgs e)
		{
			// Forwards the manager's signal only if the rules and the entity are both valid now,
			// so a rules pass with an invalid entity raises nothing; the manager stays the sender.
			if (IsValid)
			{
				if (Validated != null)
				{
					Validated(sender, new EventArgs());
				}
			}
		}

		private void Rules_Invalidated(object sender, System.EventArgs e)
		{
			// Mirrors Rules_Validated: it is raised only when the combined state is invalid.
			if (!IsValid)
			{
				if (Invalidated != null)
				{
					Invalidated(sender, new EventArgs());
				}
			}
		}

		#endregion
	}
}
