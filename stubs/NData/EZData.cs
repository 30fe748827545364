// Stand-in for NData's view-model types (EZData): contexts, properties and collections, paths resolved through EZData.NDataReflectionUtils.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EZData
{
	public class Context
	{
		/// <summary>Walks the path ("Panel.Member") from this context; null when a step is missing.</summary>
		object Resolve(string path, out string last)
		{
			string[] parts = path.Split('.');
			last = parts[parts.Length - 1];
			object target = this;
			for (int i = 0; i < parts.Length - 1 && target != null; i++)
			{
				PropertyInfo p = NDataReflectionUtils.GetProperty(target.GetType(), parts[i]);
				target = p == null ? null : p.GetValue(target, null);
			}
			return target;
		}

		public Property<T> FindProperty<T>(string path, NguiBinding binding)
		{
			string last;
			object target = Resolve(path, out last);
			if (target == null) return null;
			PropertyInfo p = NDataReflectionUtils.GetProperty(target.GetType(), last + "Property");
			return p == null ? null : p.GetValue(target, null) as Property<T>;
		}

		public Collection FindCollection(string path, NguiBinding binding)
		{
			string last;
			object target = Resolve(path, out last);
			PropertyInfo p = target == null ? null : NDataReflectionUtils.GetProperty(target.GetType(), last);
			return p == null ? null : p.GetValue(target, null) as Collection;
		}

		public Delegate FindCommand(string path, NguiBinding binding)
		{
			string last;
			object target = Resolve(path, out last);
			MethodInfo m = target == null ? null : NDataReflectionUtils.GetMethod(target.GetType(), last);
			return m == null ? null : NDataReflectionUtils.CreateDelegate(typeof(Action), target, m);
		}
	}

	public class Property<T>
	{
		T value;

		public T GetValue()
		{
			return value;
		}

		public void SetValue(T newValue)
		{
			value = newValue;
		}
	}

	public abstract class Collection
	{
		public event Action OnItemsChanged;

		public abstract int Count { get; }

		public abstract Context GetBaseItem(int index);

		protected void Changed()
		{
			if (OnItemsChanged != null) OnItemsChanged();
		}
	}

	public class Collection<T> : Collection where T : Context
	{
		readonly List<T> items = new List<T>();

		/// <summary>
		/// autoSelect is ignored, and no item is ever selected in this stub, while NData's
		/// collection can select an item by itself.
		/// </summary>
		public Collection(bool autoSelect)
		{
		}

		public override int Count { get { return items.Count; } }

		public IEnumerable<T> Items { get { return items; } }

		public T GetItem(int index)
		{
			return items[index];
		}

		public override Context GetBaseItem(int index)
		{
			return items[index];
		}

		public void Add(T item)
		{
			items.Add(item);
			Changed();
		}

		public void Clear()
		{
			items.Clear();
			Changed();
		}
	}
}
