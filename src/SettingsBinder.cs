/*
 * Builds, by reflection, a description of the options from GameOptions. Each public property whose
 * type carries a CategoryAttribute becomes a PropertyBinding. Each property of that section type
 * marked with an OptionControlAttributeBase attribute becomes an AttributeBinding. Every
 * AttributeBinding keeps the section instance read from the given GameOptions and reads and writes
 * the option through reflection on it. Bindings are collected once in the constructor, so sections
 * later replaced on GameOptions are not seen. Options that require a restart switch their section
 * to raise its event on every change.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.Reflection;
using System.Linq;
using System;
using Pelnevia.Downhill;

public class SettingsBinder
{

    public enum SaveFormat
    {
        Unset = 0, Local = 1, Cloud = 2
    }

    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    private List<PropertyBinding> _bindings;

    private GameOptions _options;

    public SettingsBinder(GameOptions options)
    {
        _options = options;
        CollectBindings();
    }

    public List<PropertyBinding> Bindings
    {
        get => _bindings;
        private set => _bindings = value;
    }

    private void CollectBindings()
    {
        // Bindings are added in reflection order; the category's Order value is only stored here,
        // not applied.
        Bindings = new List<PropertyBinding>(8);

        PropertyInfo[] propertyInfos = typeof(GameOptions).GetProperties(BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < propertyInfos.Length; i++)
        {
            // The attribute is looked up on the property's type, not on the property itself. A
            // type without exactly one CategoryAttribute is skipped.
            object[] categoryAttributes = propertyInfos[i].PropertyType.GetCustomAttributes(typeof(CategoryAttribute), false);
            if (categoryAttributes.Length == 1)
            {
                var binding = new PropertyBinding(propertyInfos[i], (CategoryAttribute)categoryAttributes[0]);
                CollectAttributeBindings(ref binding);
                Bindings.Add(binding);
            }
        }
    }

    /// <summary>
    /// PropertyBinding is a struct, but Entries is a list created in its constructor, so entries
    /// added here are also seen in the copy stored in Bindings.
    /// </summary>
    private void CollectAttributeBindings(ref PropertyBinding binding)
    {
        PropertyInfo[] propertyInfos = binding.ValueType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < propertyInfos.Length; i++)
        {
            // Asking for the base attribute type also returns derived option attributes, and a
            // property with several of them gets one entry per attribute. Each entry targets the
            // section instance the GameOptions property returns at that moment.
            var optionAttributes = propertyInfos[i].GetCustomAttributes(typeof(OptionControlAttributeBase), false);
            foreach (var attr in optionAttributes)
            {
                AttributeBinding parameter = new AttributeBinding(propertyInfos[i], (OptionControlAttributeBase)attr, binding.GetSection(_options));
                binding.Entries.Add(parameter);
            }
        }
    }

    /// <summary>
    /// Serializeable folder data.
    /// <br>将数据保存为可序列化文件夹.</br>
    /// </summary>
    public struct PropertyBinding
    {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string _name;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private int _order;

        /// <summary>
        /// parameters available in this folder.
        /// <br>此文件夹中可用的参数.</br>
        /// </summary>
        public List<AttributeBinding> Entries;

        /// <summary>
        /// Instantiate a new serializeable data and all it's parameters.
        /// </summary>
        public PropertyBinding(PropertyInfo propertyInfo, CategoryAttribute categoryAttr) : this()
        {
            // The : this() call zero-initializes the struct first, which C# requires before a
            // struct constructor can use its own property setters.
            Property = propertyInfo;
            Label = categoryAttr.Label;
            Order = categoryAttr.Order;
            Entries = new List<AttributeBinding>(8);
        }

        /// <summary>
        /// Localization key of the category's label.
        /// </summary>
        public string Label
        {
            get => _name;
            private set => _name = value;
        }

        public int Order
        {
            get => _order;
            private set => _order = value;
        }

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private PropertyInfo _propertyInfo;

        private PropertyInfo Property
        {
            get => _propertyInfo;
            set => _propertyInfo = value;
        }

        /// <summary>
        /// Property type.
        /// </summary>
        public Type ValueType
        {
            get => Property.PropertyType;
        }

        /// <summary>
        /// Retrieve the target object from the owner.
        /// </summary>
        public SaveableData.SaveableSection GetSection(object owner)
        {
            // The owner passed in is the GameOptions instance; a property value that is not a
            // SaveableSection makes the cast throw.
            return (SaveableData.SaveableSection)Property.GetValue(owner, null);
        }

        public override string ToString()
        {
            // A category of type X with 3 entries shows as "X (3)".
            return ValueType.Name + " (" + Entries.Count + ")";
        }

    }

    /// <summary>
    /// Serializeable property residing within a serializeable folder. Allows Save and Load of the property.
    /// </summary>
    public struct AttributeBinding
    {
        /// <summary>
        /// Type of the serializeable data.
        /// </summary>
        private PropertyInfo _propertyInfo;

        private OptionControlAttributeBase _serializeAttribute;
        private Type _type;
        private SaveableData.SaveableSection _target;

        public AttributeBinding(PropertyInfo propertyInfo, OptionControlAttributeBase serializeAttribute, SaveableData.SaveableSection target)
        {
            _propertyInfo = propertyInfo;
            _type = _propertyInfo.PropertyType;
            _serializeAttribute = serializeAttribute;
            _target = target;
            // Uses OR so that a section, once marked by any restart-requiring option, stays
            // marked. SaveChanges then raises that section's event on every change, not only on
            // forced ones.
            target.PersistOnChange |= serializeAttribute.RequiresRestart;
        }

        /// <summary>
        /// Localization key of the option's label.
        /// </summary>
        public string Label
        {
            get => _serializeAttribute.Label;
        }

        public int Order
        {
            get => _serializeAttribute.Order;
        }

        public ControlKind ControlKind
        {
            get => _serializeAttribute.ControlKind;
        }

        /// <summary>
        /// Each typed accessor casts the shared attribute and throws InvalidCastException when the
        /// attribute is a different option kind.
        /// </summary>
        public ToggleOptionAttribute ToggleOption
        {
            get => (ToggleOptionAttribute)_serializeAttribute;
        }

        public DropdownOptionAttribute DropdownOption
        {
            get => (DropdownOptionAttribute)_serializeAttribute;
        }

        public SliderOptionAttribute SliderOption
        {
            get => (SliderOptionAttribute)_serializeAttribute;
        }


        /// <summary>
        /// Get value from instance.
        /// <br>从实例中获取值.</br>
        /// </summary>
        public T GetValue<T>()
        {
            // Reflection returns the value boxed and it is then cast to T, so T must match the
            // property type exactly; for example, reading an int property as float throws.
            return (T)_propertyInfo.GetValue(_target, null);
        }

        /// <summary>
        /// Set value to instance.
        /// <br>将值设置到实例.</br>
        /// </summary>
        public void SetValue<T>(T value)
        {
            // Writes through the section's property setter, so any change handling in that setter
            // runs just as if the value were set directly.
            _propertyInfo.SetValue(_target, value, null);
        }

        public override string ToString()
        {
            return _propertyInfo.Name + " (" + ControlKind.ToString() + " / " + _type.Name + ")";
        }

    }

}
