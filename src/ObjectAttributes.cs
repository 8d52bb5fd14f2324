/*
 * Defines the attributes that describe options for a settings menu. A shared base holds a label
 * key and sort order, a class-level attribute marks a category, and property-level toggle, slider
 * and dropdown attributes add a restart flag and a ControlKind. The dropdown attribute builds its
 * OptionChoices either from an enum's members or by creating an instance of an OptionChoices
 * subclass. OptionChoices maps choice names to int values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

// The structure of the attributes

public abstract class OptionAttributeBase : System.Attribute
{
    #region Fields

    string display;
    int sortOrder;

    #endregion

    #region Constructor
    protected OptionAttributeBase() { }
    #endregion

    #region Attributes
    public string Label
    {
        get => display;
        protected set => display = value;
    }
    public int Order
    {
        get => sortOrder;
        protected set => sortOrder = value;
    }
    #endregion
}


[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class CategoryAttribute : OptionAttributeBase
{
    public CategoryAttribute(string p_stringID, int p_sortOrder = 0)
    {
        Label = p_stringID;
        Order = p_sortOrder;
    }
}

public abstract class OptionControlAttributeBase : OptionAttributeBase
{
    protected OptionControlAttributeBase()
    {
    }

    public bool RequiresRestart
    {
        get;
        protected set;
    }

    public abstract ControlKind ControlKind
    {
        get;
    }
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class ToggleOptionAttribute : OptionControlAttributeBase
{
    public ToggleOptionAttribute(string p_stringID, int p_sortOrder = 0, bool p_requiresRestart = false)
    {
        Label = p_stringID;
        Order = p_sortOrder;
        RequiresRestart = p_requiresRestart;
    }
    public override ControlKind ControlKind => ControlKind.Toggle2;

}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class SliderOptionAttribute : OptionControlAttributeBase
{
    /// <summary>
    /// Arguments go min, max, step and then sort order, so SliderOption(key, 0, 100, 5, 10, true)
    /// gives a range of 0..100 in steps of 5 with order 10.
    /// </summary>
    public SliderOptionAttribute(string p_stringID,
        int p_minRange,
        int p_maxRange,
        int p_stepAmount,
        int p_sortOrder = 0,
        bool p_requiresRestart = false)
    {
        Label = p_stringID;
        Order = p_sortOrder;
        RequiresRestart = p_requiresRestart;
        MaxValue = p_maxRange;
        MinValue = p_minRange;
        Step = p_stepAmount;
    }

    public int MaxValue
    {
        get;
        protected set;
    }

    public int MinValue
    {
        get;
        protected set;
    }

    public int Step
    {
        get;
        protected set;
    }

    public override ControlKind ControlKind => ControlKind.Slider2;
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class DropdownOptionAttribute : OptionControlAttributeBase
{
    #region Constructors
    public DropdownOptionAttribute(string p_stringID, Type p_OptionListDataType, int p_sortOrder = 0, bool p_requiresRestart = false)
    {
        Label = p_stringID;
        Order = p_sortOrder;

        RequiresRestart = p_requiresRestart;

        //We now know that the passed type is an enum, thus getting the enum values is possible!
        if (p_OptionListDataType.IsSubclassOf(typeof(System.Enum)))
        {
            BuildChoicesFromEnum(p_OptionListDataType);
        }
        else if(p_OptionListDataType.IsSubclassOf(typeof(OptionChoices))) {
            // Activator.CreateInstance needs the subclass to have a public parameterless
            // constructor. A type that is neither an enum nor a subclass of OptionChoices leaves
            // Choices null.
            Choices = (OptionChoices)Activator.CreateInstance(p_OptionListDataType);
        }
    }
    #endregion

    public override ControlKind ControlKind => ControlKind.Choice;

    public OptionChoices Choices
    {
        get;
        protected set;
    }

    private void BuildChoicesFromEnum(Type enumType)
    {
        Choices = new OptionChoices();
        // Enum.GetNames and Enum.GetValues list members in the same order, so names[i] pairs with
        // values.GetValue(i).
        int count = Enum.GetValues(enumType).Length;
        Choices.choiceMap = new Dictionary<string, int>(count);
        string[] names = Enum.GetNames(enumType);
        Array values = Enum.GetValues(enumType);
        for (int i = 0; i < count; i++)
        {
            // Each enum name maps to its numeric value, which may differ from its position in the
            // list. A negative member (Language.None) marks "no value" and is not offered.
            if ((int)values.GetValue(i) < 0) continue;
            Choices.choiceMap.Add(names[i], (int)values.GetValue(i));
        }
    }
}
public class OptionChoices
{
    /// <summary>
    /// BuildChoicesFromEnum fills this directly; subclasses such as ResolutionChoices override
    /// Choices instead and can leave it null.
    /// </summary>
    public Dictionary<string, int> choiceMap;

    public OptionChoices() { }

    public virtual Dictionary<string, int> Choices => choiceMap;

    public string GetChoiceName(int index)
    {
        // The index is a position in the map's enumeration order, not a mapped value, and
        // out-of-range positions clamp to the first or last entry: with three entries, 7 gives the
        // third name and -2 gives the first. On an empty map, First throws
        // InvalidOperationException.
        index = Mathf.Clamp(index, 0, Choices.Count - 1);
        return Choices.Skip(index).First().Key;
    }
}
