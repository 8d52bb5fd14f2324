// Stand-in for UnityEngine.Rendering.PostProcessing (Post Processing Stack v2): PostProcessProfile,
// PostProcessEffectSettings, ParameterOverride and the parameter types used. A profile is an asset
// holding a list of effect settings assets (field `settings`); each setting's parameters keep
// their value and override state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public abstract class ParameterOverride
    {
        public bool overrideState;
    }

    [Serializable]
    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;

        public ParameterOverride() : this(default(T), false)
        {
        }

        public ParameterOverride(T value, bool overrideState)
        {
            this.value = value;
            this.overrideState = overrideState;
        }
    }

    [Serializable]
    public sealed class FloatParameter : ParameterOverride<float>
    {
    }

    [Serializable]
    public sealed class BoolParameter : ParameterOverride<bool>
    {
    }

    /// <summary>Base of every effect's settings: `enabled` switches the effect on and off.</summary>
    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;

        public BoolParameter enabled = new BoolParameter { overrideState = true, value = false };
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings setting in settings)
            {
                if (setting is T match)
                {
                    outSetting = match;
                    return true;
                }
            }
            outSetting = null;
            return false;
        }

        public bool HasSettings<T>() where T : PostProcessEffectSettings
        {
            T setting;
            return TryGetSettings(out setting);
        }

        /// <summary>Adds a new enabled setting of type T; a profile holds one setting per type.</summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            if (HasSettings<T>())
            {
                throw new InvalidOperationException("The profile already has a " + typeof(T).Name + " setting.");
            }
            T setting = ScriptableObject.CreateInstance<T>();
            setting.name = typeof(T).Name;
            setting.enabled.value = true;
            settings.Add(setting);
            return setting;
        }
    }
}
