/*
 * Base for named effects that build their WPF Effect lazily. A static registry maps names to
 * effect types, so a type passed once to CreateFromType can later be recreated from its name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Reflection;

namespace PhotoLib
{
    public abstract class EffectBase : IEffect
    {
        static Dictionary<string, Type> _effectsDict = new Dictionary<string, Type>();
        Effect _effect = null;
        string _name;
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }


        protected abstract Effect CreateSelf();

        public EffectBase(string name)
        {
            Name = name;
        }

        public Effect Effect
        {
            get
            {
                // Built on first access through the subclass's CreateSelf, then reused for later
                // calls.
                if (_effect == null)
                {
                    _effect = CreateSelf();
                }
                return _effect;
            }
        }
        public static IEffect CreateFromType(Type t)
        {
            if (t == null) return null;
            // The registry key is a static field named Name if the type declares one, otherwise
            // the type's full name. The first registration of a key wins.
            var fi = t.GetField("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            var name = fi != null ? (string)fi.GetValue(null) : t.ToString();
            if (!_effectsDict.ContainsKey(name))
            {
                _effectsDict.Add(name, t);
            }
            // Requires a public parameterless constructor.
            return (IEffect)Activator.CreateInstance(t);
        }

        public static IEffect CreateFromName(string effectName)
        {
            // Returns null for null or for names never registered through CreateFromType.
            if (effectName == null || !_effectsDict.ContainsKey(effectName)) { return null; }
            return (IEffect)Activator.CreateInstance(_effectsDict[effectName]);
        }
    }
}
