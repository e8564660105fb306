// Stand-in for StrangeIoC: injection by attributes, views with their mediators, signals and the context.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

public class Inject : Attribute {}
public class PostConstruct : Attribute {}

namespace strange.extensions.injector.api {
	public enum InjectionBindingScope { SINGLE_CONTEXT }
	public class Implements : Attribute {
		public Type type;
		/// <summary>
		/// The scope argument is dropped, unlike StrangeIoC, which keeps it on the attribute, and
		/// here Context.Get caches every instance anyway.
		/// </summary>
		public Implements(Type type, InjectionBindingScope scope) { this.type = type; }
	}
}

namespace strange.extensions.mediation.impl {
	public class Mediates : Attribute {
		public Type type;
		public Mediates(Type type) { this.type = type; }
	}
	public class Mediator : MonoBehaviour {}
	public class View : MonoBehaviour {
		protected virtual void Start() { strange.extensions.context.impl.Context.firstContext.Register(this); }
	}
}

namespace strange.extensions.signal.impl {
	public class Signal {
		Action listeners;
		public void AddListener(Action listener) { listeners += listener; }
		public void Dispatch() { if(listeners != null) listeners(); }
	}
}

namespace strange.extensions.context.impl {
	public class ContextView : MonoBehaviour { public Context context; }

	public class Context {
		public static Context firstContext;
		Dictionary<Type, object> values = new Dictionary<Type, object>();
		Dictionary<Type, Type> classes = new Dictionary<Type, Type>();
		Dictionary<Type, Type> mediators = new Dictionary<Type, Type>();

		public Context(ContextView view) {
			firstContext = this;
			foreach(Type t in view.GetType().Assembly.GetTypes()) {
				foreach(Implements a in t.GetCustomAttributes<Implements>()) classes[a.type] = t;
				foreach(Mediates a in t.GetCustomAttributes<Mediates>()) mediators[a.type] = t;
			}
		}

		public void Bind(Type type, object value) { values[type] = value; }
		public T Get<T>() { return (T)Get(typeof(T)); }
		object Get(Type type) {
			object value;
			Type c;
			if(!values.TryGetValue(type, out value)) {
				values[type] = value = Activator.CreateInstance(classes.TryGetValue(type, out c) ? c : type);
				Inject(value);
			}
			return value;
		}

		public void Inject(object o) {
			foreach(PropertyInfo p in o.GetType().GetProperties()) {
				if(p.IsDefined(typeof(global::Inject))) p.SetValue(o, Get(p.PropertyType));
			}
			foreach(MethodInfo m in o.GetType().GetMethods()) {
				if(m.IsDefined(typeof(PostConstruct))) m.Invoke(o, null);
			}
		}

		public void Register(View view) {
			Inject(view);
			Type m;
			if(mediators.TryGetValue(view.GetType(), out m)) {
				Bind(view.GetType(), view);
				Inject(view.gameObject.AddComponent(m));
			}
		}
	}
}
