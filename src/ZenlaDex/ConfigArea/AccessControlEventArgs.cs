/*
 * Mutable property bag passed with AccessControlEventHandler events. Each property reads and
 * writes one backing field with no checks, so any value, null included, is stored as given.
 * StudyBasedTabControl sets ContainerName on each event it forwards. It adds OperationCategory
 * before a report request, and OperationsList and StudyRulesList before a copy.
 */
using System;


namespace ZenlaDex.ConfigArea
{
	public class AccessControlEventArgs : EventArgs
	{
		Permission permission;
		Operation operation;
		StudyRule studyRule;
		/// <summary>
		/// Stays 0 unless a handler sets it.
		/// </summary>
		int originalPermissionID;
		string originalStudyRuleName;
		string containerName;
		string roleDN;
		/// <summary>
		/// Untyped lists whose element types depend on the producer; StudyBasedTabControl stores
		/// the results of GetSelectedOperations and GetStudyRules here.
		/// </summary>
		System.Collections.ArrayList operationsList;
		System.Collections.ArrayList studyRulesList;
		Operation operationCategory;
		/// <summary>
		/// Defaults to false when never assigned.
		/// </summary>
		private bool keyColouring;

		public  System.Boolean KeyColouring 
		{
			set
			{
				keyColouring = value;
			}
			get
			{
				return keyColouring;
			}
		}

		public Permission Permission
		{
			set
			{
				permission = value;
			}
			get
			{
				return permission;
			}
		}

		public string ContainerName
		{
			set
			{
				containerName = value;
			}
			get
			{
				return containerName;
			}
		}

		public int OriginalPermissionID
		{
			set
			{
				originalPermissionID = value;
			}
			get
			{
				return originalPermissionID;
			}
		}

		public Operation Operation
		{
			set
			{
				operation = value;
			}
			get
			{
				return operation;
			}
		}

		public StudyRule StudyRule
		{
			set
			{
				studyRule = value;
			}
			get
			{
				return studyRule;
			}
		}

		public string OriginalStudyRuleName
		{
			set
			{
				originalStudyRuleName = value;
			}
			get
			{
				return originalStudyRuleName;
			}
		}

		public string RoleDN
		{
			set
			{
				roleDN = value;
			}
			get
			{
				return roleDN;
			}
		}

		public System.Collections.ArrayList OperationsList
		{
			set
			{
				operationsList = value;
			}
			get
			{
				return operationsList;
			}
		}

		public System.Collections.ArrayList StudyRulesList
		{
			set
			{
				studyRulesList = value;
			}
			get
			{
				return studyRulesList;
			}
		}

		public Operation OperationCategory
		{
			set
			{
				operationCategory = value;
			}
			get
			{
				return operationCategory;
			}
		}
	}
}
