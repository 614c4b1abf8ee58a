#region Usings
using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
#endregion

namespace ZenlaDex.Pacs.Application.DictationControllers
{
  /// <summary>
  /// Helper class for maintaining lists of studies with specified status.
  /// </summary>
  public class StudiesByStatusListBuilder
  {
    #region Fields
    /// <summary>
    /// Reference to the controller values.
    /// </summary>
    protected IController source;

    /// <summary>
    /// List of studies that have been dictated.
    /// </summary>
    protected List<PacsStudy> dictatedStudies;

    /// <summary>
    /// List of studies that have been dictated by a trainee.
    /// </summary>
    protected List<PacsStudy> traineeDictatedStudies;

    /// <summary>
    /// List of studies on which dictation has started.
    /// </summary>
    protected List<PacsStudy> dictationStartedStudies;

    /// <summary>
    /// List of studies on which dictation has been started by a trainee.
    /// </summary>
    protected List<PacsStudy> traineeDictationStartedStudies;
    #endregion 

    #region Constructors
    
    /// <summary>
    /// Creates an insance of the StudiesByStatusListBuilder class.
    /// </summary>
    /// <param name="controller">Reference to the controller holding this instance.</param>
    public StudiesByStatusListBuilder(IController controller)
    {
      source = controller;
      dictatedStudies = new List<PacsStudy>();
      traineeDictatedStudies = new List<PacsStudy>();
      dictationStartedStudies = new List<PacsStudy>();
      traineeDictationStartedStudies = new List<PacsStudy>();
    } 
    #endregion

    #region Methods
    /// <summary>
    /// Adds a study to the list of trainee studies with DictationStarted status.
    /// </summary>
    /// <param name="study">The study to be added.</param>
    public void AddTraineeDictationStartedStudy(PacsStudy study)
    {
      // The Add methods do not check for duplicates, so the same study can appear more than once
      // in a list.
      traineeDictationStartedStudies.Add(study);
    }

    /// <summary>
    /// Adds a study to the list of trainee studies with Dictated status.
    /// </summary>
    /// <param name="study">The study to be added.</param>
    public void AddTraineeDictatedStudy(PacsStudy study)
    {
      traineeDictatedStudies.Add(study);
    }

    /// <summary>
    /// Adds a study to the list of studies with DictationStarted status.
    /// </summary>
    /// <param name="study">The study to be added.</param>
    public void AddDictationStartedStudy(PacsStudy study)
    {
      dictationStartedStudies.Add(study);
    }

    /// <summary>
    /// Adds a study to the list of studies with Dictated status.
    /// </summary>
    /// <param name="study">The study to be added.</param>
    public void AddDictatedStudy(PacsStudy study)
    {
      dictatedStudies.Add(study);
    }

    /// <summary>
    /// Removes specified studies from the lists of studies with Dictated or TraineeDictated status.
    /// </summary>
    /// <param name="studies">List of studies to be removed.</param>
    public void RemoveDictatedStudies(List<PacsStudy> studies)
    {
      // Each study is removed from both dictated lists; List.Remove drops only the first
      // occurrence of a study.
      foreach (PacsStudy study in studies)
      {
        if (traineeDictatedStudies.Contains(study))
        {
          traineeDictatedStudies.Remove(study);
        }
        
        if (dictatedStudies.Contains(study))
        {
          dictatedStudies.Remove(study);
        }
      }
    }

    /// <summary>
    /// Removes specified studies from the lists of studies with DictationStarted or TraineeDictationStarted status.
    /// </summary>
    /// <param name="studies">List of studies to be removed.</param>
    public void RemoveDictationStartedStudies(List<PacsStudy> studies)
    {
      foreach (PacsStudy study in studies)
      {
        if (traineeDictationStartedStudies.Contains(study))
        {
          traineeDictationStartedStudies.Remove(study);
        }
        
        if (dictationStartedStudies.Contains(study))
        {
          dictationStartedStudies.Remove(study);
        }
      }
    }

    /// <summary>
    /// Fires update status events for lists of studies that are not empty.
    /// </summary>
    public void FireUpdateStatusEvents()
    {
      // Events are published in a fixed order: trainee started, trainee dictated, started,
      // dictated. Empty lists publish nothing.
      if (traineeDictationStartedStudies.Count > 0 )
      {
        source.Publish(new StatusUpdateEvent(this.source, traineeDictationStartedStudies, PacsStudyStatus.TraineeDictationStarted));
      } 
      
      if (traineeDictatedStudies.Count > 0 )
      {
        source.Publish(new StatusUpdateEvent(source, traineeDictatedStudies, PacsStudyStatus.TraineeDictated));
      }
      
      if (dictationStartedStudies.Count > 0 )
      {
        source.Publish(new StatusUpdateEvent(source, dictationStartedStudies, PacsStudyStatus.DictationStarted));
      } 
      
      if (dictatedStudies.Count > 0 )
      {
        source.Publish(new StatusUpdateEvent(source, dictatedStudies, PacsStudyStatus.Dictated));
      }
    }
    #endregion
  } 
}
