/*
 * Enums for the two project set types and the three kinds of set items, plus the contract each set
 * exposes: name, description, id, kind and a singleton flag.
 */
using System;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    public enum ProjectSetType
    {
        MicrosoftProject,
        Primavera
    }

    public enum SetItemType
    {
        AnalysisSet,
        ProjectSet,
        ReportSet
    }

    public interface ISet
    {
        string Name { get; set; } 
        string Description { get; set; }
        string Id { get; set; }
        SetItemType SetType { get; }
        Boolean Singleton { get; set; }
    }
}
