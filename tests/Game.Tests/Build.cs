using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameTests
{
    /// <summary>
    /// Builds the objects a scene or prefab would hold. Every object it makes carries the pieces
    /// NGUI objects usually carry (a sprite, a button, the three tweens stopped, an audio source);
    /// Fill gives a script's unassigned fields new child objects named after the fields.
    /// </summary>
    static class Build
    {
        public static GameObject Node(Transform parent, string path)
        {
            Transform at = parent;
            foreach (string part in path.Split('/'))
            {
                Transform next = at == null ? null : at.Find(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part);
                    if (at == null) go.SetActive(false);
                    else go.transform.SetParent(at, false);
                    go.AddComponent<UISprite>();
                    go.AddComponent<UIButton>();
                    foreach (Type t in new[] { typeof(TweenScale), typeof(TweenPosition), typeof(TweenAlpha) })
                        ((Behaviour)go.AddComponent(t)).enabled = false;
                    go.AddComponent<AudioSource>();
                    next = go.transform;
                }
                at = next;
            }
            return at.gameObject;
        }

        public static T Add<T>(Transform parent, string path) where T : Component
        {
            return (T)Add(typeof(T), parent, path);
        }

        public static Component Add(Type type, Transform parent, string path)
        {
            GameObject go = Node(parent, path);
            Component c = go.GetComponent(type);
            return c != null ? c : go.AddComponent(type);
        }

        /// <summary>Gives each unassigned public field of the script a child object, recursively.</summary>
        public static T Fill<T>(T script) where T : Component
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetCustomAttribute<HideInInspector>() != null || !IsScript(f.DeclaringType)) continue;
                object value = f.GetValue(script);
                Type t = f.FieldType;
                if (t.IsArray && Makes(t.GetElementType()))
                {
                    if (value != null && ((Array)value).Length > 0) continue;
                    Array items = Array.CreateInstance(t.GetElementType(), 5);
                    for (int i = 0; i < items.Length; i++) items.SetValue(Make(t.GetElementType(), script.transform, f.Name + "_" + i), i);
                    f.SetValue(script, items);
                }
                else if (Makes(t) && (value == null || !(UnityEngine.Object)value))
                    f.SetValue(script, Make(t, script.transform, f.Name));
            }
            return script;
        }

        static bool IsScript(Type t) { return t.Assembly == typeof(GameHall).Assembly; }

        static bool Makes(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static object Make(Type t, Transform parent, string name)
        {
            if (t == typeof(GameObject)) return Node(parent, name);
            Component c = Add(t, parent, name);
            if (IsScript(t)) Fill(c);
            return c;
        }

        /// <summary>The charge dialog with its pay mode chooser, as the hall and the fishing game hold it.</summary>
        public static DlgCharge Charge(Transform parent, string name)
        {
            DlgCharge charge = Fill(Add<DlgCharge>(parent, name));
            charge.strTips = new[] { "充值即时到账" };
            charge.lblTip_pad.gameObject.AddComponent<TypewriterEffect>();
            charge.lblTip_phone.gameObject.AddComponent<TypewriterEffect>();
            foreach (string n in new[] { "lblGoodName", "lblGoodPrice" }) Add<UILabel>(charge.payMode.transform, n);
            foreach (string n in new[] { "btnWxpay", "btnAlipay", "btnIOSPay", "btnClose" }) Node(charge.payMode.transform, n);
            charge.payMode.gameObject.SetActive(false);
            return charge;
        }

        /// <summary>A touch on the object with a frame before and after it, as a hand is never faster.</summary>
        public static void Click(Component c) { Click(c.gameObject); }
        public static void Click(GameObject go)
        {
            World.Frames(1);
            NGUIHost.Click(go);
            World.Frames(1);
        }
    }
}
