/*
 * Keeps one priority grouping button state per worklist, looked up by WorklistUid, and round-trips
 * the whole list through XML with SerializationHelper. AddUpdateButtonState finds the first entry
 * with the same uid and copies the Active, GroupingActive and ColoringActive flags into it, or
 * appends the new state when no entry matches. ToXml and FromXml log exceptions and swallow them
 * instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenlaDex.WorkListConstraints;
using log4net;
using ZenlaDex.Xml.Serialization;
using System.Windows.Forms;

namespace ZenlaDex.Client.Core.Data
{
   public class GroupingButtonStates
   {
      #region Variables
      private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.GroupingButtonStates");
      private List< PriorityGroupingState > allStates = new List< PriorityGroupingState >();
      #endregion
     
      #region Properties
      /// <summary>
      /// Hands out the live list, so callers that change it change this object's states directly.
      /// </summary>
      public List< PriorityGroupingState > ButtonStates
      {
         get { return allStates;}
         set { allStates = value; }
      }
      #endregion
      
      #region Constructors
      public GroupingButtonStates()
      {
      }

      /// <summary>
      /// A null or empty string leaves the list empty. Unparseable XML is logged, and the list also
      /// stays empty.
      /// </summary>
      public GroupingButtonStates( string xml )
      {
         FromXml( xml );
      }
      #endregion

      /// <summary>
      /// Transformation into XML string
      /// </summary>
      /// <returns>"String XML representation of the current response object"</returns>
      public string ToXml()
      {
         try
         {
            // On failure the error is logged and an empty string is returned, so callers should
            // treat "" as "not serialised".
            return SerializationHelper.ToXml( this );
         }
         catch ( Exception e )
         {
            log.Error( string.Format( "{0}Unable serialize the object to XML. ", "ToXml(): "), e );
         }

         return "";
      }

      /// <summary>
      /// Matches uids with ordinal, case-sensitive string equality. For an existing uid, only the
      /// three flags are copied and the newState object itself is not stored. A null newState
      /// throws at the uid lookup.
      /// </summary>
      public void AddUpdateButtonState( PriorityGroupingState newState )
      {
         int index = GetButtonStateIndex( newState.WorklistUid );
         
         // GetButtonStateIndex returns -1 when no entry matches, which sends the state to the
         // append branch.
         if ( index > ( -1 ) && ( index < allStates.Count ) )
         {
            PriorityGroupingState state = null;
            // A second scan fetches the same first match that the index lookup found.
            GetButtonState( newState.WorklistUid, ref state );
            if ( state != null )
            {
               state.Active = newState.Active;
               state.GroupingActive = newState.GroupingActive;
               state.ColoringActive = newState.ColoringActive;
            }
         }
         else
         {	 
            allStates.Add( newState );
         }
      }

      /// <summary>
      /// When nothing matches, the ref argument is left untouched, so callers should set it to null
      /// first and then test it.
      /// </summary>
      public void GetButtonState( string worklistUid, ref PriorityGroupingState groupingButtonState )
      {
         foreach ( var item in allStates )
         {
            if ( item.WorklistUid == worklistUid )
            {
               groupingButtonState = item;
               return;
            }
         }
      }

      /// <summary>
      /// Returns the position of the first matching entry, or -1 when none matches, including for
      /// an empty list.
      /// </summary>
      protected int GetButtonStateIndex( string worklistUid )
      {
         int index = (-1);

         for ( int i = 0; i < allStates.Count; i++ )
         { 
            PriorityGroupingState fooButton = allStates[ i ];

            if ( fooButton.WorklistUid == worklistUid )
            {
               index = i;
               break;
            }

         }

         return index;
      }

      #region FromXml
      /// <summary>
      /// Transformation from XML string
      /// </summary>
      /// <param name="xml"></param>
      private void FromXml( string xml )
      {
         if ( string.IsNullOrEmpty( xml ) )
         {
            return;
         }

         try
         {
            var tempGroupingButtonStates = SerializationHelper.FromXml< GroupingButtonStates >( xml );
            // Clear runs only after parsing succeeds, so XML that fails to parse keeps the current
            // states.
            allStates.Clear();
            
            foreach ( var b in tempGroupingButtonStates.ButtonStates )
            {
               allStates.Add( b );
            }
         }
         catch ( Exception e )
         {
            log.Error( string.Format( "{0}Unable to deserialize object from xml string.", "FromXml(): " ), e );
         }
      }
      #endregion

   } // class GroupingButtonStates
}
