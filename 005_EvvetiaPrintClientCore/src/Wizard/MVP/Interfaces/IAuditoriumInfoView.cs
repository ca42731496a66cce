/*
 * Wizard view for entering the region, station, MSU, auditorium, position, reserve flag, wave,
 * subject and exam. Each input has a changed event carrying the new value, a Set method for
 * pushing a value into the view, and a Get method for reading it back. Lists arrive through Bind
 * methods or settable properties.
 */
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Enum;
using System;
using System.Collections.Generic;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

public interface IAuditoriumInfoView : IWizardView
{
    event Action<int> OnRegionCodeChanged;
    event Action<int> OnAuditoriumCodeChanged;
    event Action<int> OnStationCodeChanged;
    event Action<int> OnMsuCodeChanged;
    event Action<int> OnPositionNumberChanged;
    event Action<bool> OnIsReserveChanged;
    event Action<int> OnWaveChanged;
    event Action<int> OnSubjectChanged;
    event Action<int> OnExamChanged;
    event Action OnChangeAuditorium;
    void DisableExamSelection(bool disable);
    Dictionary<int, Region> Regions { get; }
    IList<Wave> Waves { get; set; }
    IList<Datasource.Data.Subject> Subjects { get; set; }
    IList<Exam> Exams { get; set; }
    void BindRegions(IList<Region> items);
    void BindWaves(IList<Wave> items);
    void BindSubjects(IList<Datasource.Data.Subject> items);
    void BindExams(IList<Exam> items);
    void SetRegionCodeEditable(bool isEditable);
    void SetRegionCode(int regionCode);
    void SetAuditoriumCode(int auditoriumCode);
    void SetPositionNumber(int positionNumber);
    void SetIsReserve(bool isReserv);
    void SetMsuCode(int msuCode);
    void SetStationCode(int stationCode);
    void SetWave(int waveCode);
    /// <summary>
    /// When the caller passes only a subject code, examGlobalId arrives as -1.
    /// </summary>
    void SetSubject(int subjectCode, int examGlobalId = -1);
    void SetExam(int exanGlobalId);
    int GetRegionCode();

    /// <summary>
    /// The source may be omitted, in which case null is passed. GetSourceType, by contrast, returns
    /// a non-nullable SourceType.
    /// </summary>
    void SetSourceType(int regionCode, SourceType? source = null);

    int GetStationCode();
    int GetMsuCode();
    int GetAuditoriumCode();
    int GetPositionNumber();
    bool GetIsReserve();
    int GetWaveCode();
    string GetWaveName();
    int GetSubjectCode();
    string GetSubjectName();
    int GetExamGlobalId();
    string GetExamDate();
    SourceType GetSourceType();

    void SetWarning(bool existAct, bool examDate);
}
