// Stand-in for NData's NGUI bindings: the root context, bindings by path, commands, list views and their item contexts.
using System;
using EZData;
using UnityEngine;

public class NguiRootContext : MonoBehaviour
{
	public Context context { get; private set; }

	public void SetContext(Context c)
	{
		context = c;
	}
}

/// <summary>The data context of one list item view.</summary>
public class NguiItemDataContext : MonoBehaviour
{
	public Context context { get; private set; }

	public void SetContext(Context c)
	{
		context = c;
	}
}

public class NguiBinding : MonoBehaviour
{
	public string Path = "";

	public virtual void Start()
	{
	}

	/// <summary>The nearest data context up the hierarchy.</summary>
	public Context GetContext(string path)
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			NguiItemDataContext item = t.GetComponent<NguiItemDataContext>();
			if (item != null) return item.context;
			NguiRootContext root = t.GetComponent<NguiRootContext>();
			if (root != null) return root.context;
		}
		return null;
	}
}

public class NguiCommandBinding : NguiBinding
{
	protected Delegate _command;

	public override void Start()
	{
		base.Start();
		Context context = GetContext(Path);
		if (context != null) _command = context.FindCommand(Path, this);
	}
}

/// <summary>Keeps one view, a clone of itemTemplate with an item data context, for each item of the bound collection.</summary>
public class NguiListBinding : NguiBinding
{
	public GameObject itemTemplate;
	Collection collection;
	bool dirty;

	public override void Start()
	{
		base.Start();
		Context context = GetContext(Path);
		collection = context == null ? null : context.FindCollection(Path, this);
		if (collection == null) return;
		collection.OnItemsChanged += Changed;
		Rebuild();
	}

	void OnDestroy()
	{
		if (collection != null) collection.OnItemsChanged -= Changed;
	}

	void Changed()
	{
		dirty = true;
	}

	void LateUpdate()
	{
		if (dirty) Rebuild();
	}

	void Rebuild()
	{
		dirty = false;
		for (int i = 0; i < transform.childCount; i++)
			Destroy(transform.GetChild(i).gameObject);
		for (int i = 0; i < collection.Count; i++)
		{
			GameObject view = (GameObject)Instantiate(itemTemplate);
			view.transform.parent = transform;
			view.transform.localPosition = Vector3.right * 200 * i;
			view.GetComponent<NguiItemDataContext>().SetContext(collection.GetBaseItem(i));
		}
	}
}
