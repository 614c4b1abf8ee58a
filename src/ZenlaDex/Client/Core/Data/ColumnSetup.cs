/*
 * Describes the columns of a wrapped data grid as small data objects, built on a shared abstract
 * base. The base holds the layout and display settings that every column has. Two subclasses add
 * their own key: an action column, which shows a button and carries an action id, and a data
 * column, which carries a mapping. Each subclass implements Copy by building a fresh instance and
 * setting every base property itself. Each subclass implements ColumnNameEquals, which compares
 * only that key, and only against a column of the same subclass.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.Client.Core.Data
{
   /// <summary>
   /// This class define the action column that contain button.
   /// </summary>
   [Serializable]
   public class WorkListActionColumn : WrappedDataGridColumn
   {
      #region Variables
      /// <summary>
      /// Starts as an empty string, so a new column has no caption text rather than null; actionId
      /// starts as null.
      /// </summary>
      private string buttonCaption = "";
      private string actionId;
      #endregion

      #region Properties

      public string ButtonCaption
      {
         get { return this.buttonCaption; }
         set { this.buttonCaption = value; }
      }
      public string ActionId
      {
         get { return actionId; }
         set { this.actionId = value; }
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Builds a new column field by field instead of cloning it. Any property added to the base
      /// class must also be added here and in the data column's Copy, or copies will silently drop
      /// it.
      /// </summary>
      public override WrappedDataGridColumn  Copy()
      {
         WorkListActionColumn column = new WorkListActionColumn();
         column.actionId = this.actionId;
         column.buttonCaption = this.buttonCaption;
         column.Caption = this.Caption;
         column.CustomDraw = this.CustomDraw;
         column.FillAbsoluteColumnWidth = this.FillAbsoluteColumnWidth;
         column.FillColumnHasFixedSize = this.FillColumnHasFixedSize;
         column.FillRelativeColumnWidth = this.FillRelativeColumnWidth;
         column.LRConstant = this.LRConstant;
         column.Ordinal = this.Ordinal;
         return column;
      }
      /// <summary>
      /// Compares only the action id. Caption, widths and ordinal are ignored, so two columns at
      /// different positions still match.
      /// </summary>
      public override bool ColumnNameEquals( WrappedDataGridColumn col )
      {
         bool bEquals = false;
         // The as cast gives null for a null argument or for a data column, so either case returns
         // false. Two action columns whose ids are both null compare equal.
         WorkListActionColumn actionColumn = col as WorkListActionColumn;
         if ( actionColumn != null
             && actionId == actionColumn.actionId )
         {
            bEquals = true;
         }
         return bEquals;
      }
      
      #endregion
   }

   /// <summary>
   /// This class define the columns that contains data .
   /// </summary>
   [Serializable]
   public class WorkListDataColumn : WrappedDataGridColumn
   {
      #region Variables
      /// <summary>
      /// The mapping is the only value ColumnNameEquals compares for data columns; it is null until
      /// set.
      /// </summary>
      private string mapping;
      #endregion

      #region Properties
      public string Mapping
      {
         get { return this.mapping; }
         set { this.mapping = value; }
      }

   
#endregion

      #region Public Methods

      public override WrappedDataGridColumn  Copy()
      {
         WorkListDataColumn column = new WorkListDataColumn();
         column.Caption = this.Caption;
         column.CustomDraw = this.CustomDraw;
         column.FillAbsoluteColumnWidth = this.FillAbsoluteColumnWidth;
         column.FillColumnHasFixedSize = this.FillColumnHasFixedSize;
         column.FillRelativeColumnWidth = this.FillRelativeColumnWidth;
         column.LRConstant = this.LRConstant;
         column.mapping = this.mapping;
         column.Ordinal = this.Ordinal;
         return column;
      }
      public override bool ColumnNameEquals( WrappedDataGridColumn col )
      {
         bool bEquals = false;
         // A null argument or an action column fails the cast and returns false, even when the
         // captions match.
         WorkListDataColumn dataColumn = col as WorkListDataColumn;
         if ( dataColumn != null
             && mapping == dataColumn.mapping )
         {
            bEquals = true;
         }
         return bEquals;
      }

      #endregion
   }


   /// <summary>
   /// This class is the base for each class that shows columns.
   /// </summary>  
   [Serializable]
   public abstract class WrappedDataGridColumn 
   {
      #region Variables
      /// <summary>
      /// Caption defaults to an empty string, while lrConstant stays null until assigned.
      /// </summary>
      private string caption = "";
      private string lrConstant;
      private bool customDraw;
      /// <summary>
      /// Default fill settings for a new column: relative width 1, absolute width 20, and
      /// fillColumnHasFixedSize false.
      /// </summary>
      private float fillRelativeColumnWidth = 1f;
      private int fillAbsoluteColumnWidth = 20;
      private bool fillColumnHasFixedSize;
 
      /// <summary>
      /// Defaults to 0, so new columns share ordinal 0 until one is assigned.
      /// </summary>
      private int ordinal;
      #endregion

      #region Properties

      public string Caption
      {
         get { return this.caption; }
         set { this.caption = value; }
      }
      public string LRConstant
      {
         get { return this.lrConstant; }
         set { this.lrConstant = value; }
      }

      /// <summary>
      /// Gets or Sets where the value in the column should be custom drawn.
      /// </summary>
      public bool CustomDraw
      {
         get { return this.customDraw; }
         set { this.customDraw = value; }
      }

      public float FillRelativeColumnWidth
      {
         get { return fillRelativeColumnWidth; }
         set { this.fillRelativeColumnWidth = value; }
      }

      public int FillAbsoluteColumnWidth
      {
         get { return this.fillAbsoluteColumnWidth; }
         set { this.fillAbsoluteColumnWidth = value; }
      }

      public bool FillColumnHasFixedSize
      {
         get { return fillColumnHasFixedSize; }
         set { fillColumnHasFixedSize = value; }
      }
      public int Ordinal
      {
         get
         {
            return this.ordinal;
         }
         set
         {
            this.ordinal = value;
         }
      }


      
#endregion

      #region Public Methods
      /// <summary>
      /// Each override must return a new object of its own subclass with every base property
      /// copied, because the base offers no shared copy helper.
      /// </summary>
      public abstract WrappedDataGridColumn  Copy();
      /// <summary>
      /// Each override decides which key makes two columns the same column; the shown overrides
      /// reject columns of the other subclass.
      /// </summary>
      public abstract bool ColumnNameEquals( WrappedDataGridColumn column );

      #endregion
   }
}
