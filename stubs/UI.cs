// Stand-in for the Unity engine: events, UI, TextMeshPro and sprite-shape types that src/ uses,
// holding their values and drawing nothing. Written from the scripts' calls; it is not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> acciones = new List<UnityAction>();

        public void AddListener(UnityAction call) => acciones.Add(call);

        public void Invoke()
        {
            foreach (UnityAction a in acciones.ToArray()) a();
        }
    }

    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> acciones = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => acciones.Add(call);

        public void RemoveAllListeners() => acciones.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in acciones.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// The value stays within minValue..maxValue, also when a bound moves; onValueChanged fires
    /// only when the value changes.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float minimo;
        float maximo = 1;
        float valor;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get => minimo; set { minimo = value; Fijar(valor); } }
        public float maxValue { get => maximo; set { maximo = value; Fijar(valor); } }
        public float value { get => valor; set => Fijar(value); }

        void Fijar(float v)
        {
            v = Mathf.Clamp(v, minimo, maximo);
            if (v == valor) return;
            valor = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class RectOffset
    {
        public int top;
        public int bottom;
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        /// <summary>
        /// A plain field here: setting it neither clamps to the option list nor raises any event,
        /// unlike TextMeshPro's dropdown, whose value property does both.
        /// </summary>
        public int value;
    }
}

namespace UnityEngine.U2D
{
    public enum ShapeTangentMode { Linear, Continuous, Broken }

    public class Spline
    {
        List<Vector3> puntos = new List<Vector3>();
        List<float> alturas = new List<float>();
        List<ShapeTangentMode> modos = new List<ShapeTangentMode>();
        [NonSerialized] internal Action cambio;

        public bool isOpenEnded = true;

        public void Clear()
        {
            puntos.Clear();
            alturas.Clear();
            modos.Clear();
            cambio?.Invoke();
        }

        public void InsertPointAt(int index, Vector3 point)
        {
            puntos.Insert(index, point);
            alturas.Insert(index, 1);
            modos.Insert(index, ShapeTangentMode.Linear);
            cambio?.Invoke();
        }

        public void SetHeight(int index, float value) => alturas[index] = value;
        public void SetTangentMode(int index, ShapeTangentMode mode) => modos[index] = mode;

        public void SetPosition(int index, Vector3 point)
        {
            puntos[index] = point;
            cambio?.Invoke();
        }

        public int GetPointCount() => puntos.Count;
        public Vector3 GetPosition(int index) => puntos[index];
    }

    /// <summary>
    /// Keeps a PolygonCollider2D on its object in step with its spline.
    /// </summary>
    public class SpriteShapeController : Behaviour
    {
        Spline miSpline = new Spline();

        public Spline spline
        {
            get
            {
                miSpline.cambio = Ajustar;
                return miSpline;
            }
        }

        void Ajustar()
        {
            PolygonCollider2D poligono = GetComponent<PolygonCollider2D>();
            if (poligono == null) return;
            var puntos = new Vector2[miSpline.GetPointCount()];
            for (int i = 0; i < puntos.Length; i++) puntos[i] = miSpline.GetPosition(i);
            poligono.points = puntos;
        }
    }

    public class SpriteShapeRenderer : Renderer { }
}

namespace Unity.VisualScripting
{
    public static class ComponentHolderProtocol
    {
        public static T AddComponent<T>(this Component component) where T : Component => component.gameObject.AddComponent<T>();
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Present only because MecanicasPin names this namespace; the scripts call none of it.
    /// </summary>
    public static class Assert { }
}
