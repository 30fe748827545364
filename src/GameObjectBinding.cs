/*
 * Shows a copy of a bound GameObject as a rotating 3D preview under this UI widget. On Start the
 * binding resolves Path to a GameObject property, finds the Player whose go is that same object,
 * then instantiates a copy and parents it here. Each frame, Update swaps the renderer between its
 * own shader and a grayscale one to follow the player's isBuy flag, and spins bought previews. The
 * static spinner makes the first bought preview turn and every other one copy its rotation, so all
 * turn in step. NguiGameObjectBindingTemp follows the same path but treats every preview as
 * bought.
 */
using System;
using EZData;
using UnityEngine;
using Sybetro;


/// <summary>
/// Adds no members, so it behaves exactly like NguiGameObjectBinding under another component name.
/// </summary>
public class GameObjectBinding : NguiGameObjectBinding
{
}

[Serializable]
[AddComponentMenu("NGUI/NData/Ngui GameObject Binding")]
public class NguiGameObjectBinding : NguiBinding
{
	private EZData.Property<GameObject> _goContex;



    /// <summary>
    /// Static and shared by every instance: it holds the original shader of the first renderer that
    /// gets swapped, and is used to restore every preview.
    /// </summary>
    static Shader sShader = null;


    /// <summary>
    /// Shader.Find runs once for all instances; the result stays cached in this static.
    /// </summary>
    static Shader sShaderGrey;
	
	public override void Start(){
		base.Start();
		// The preview is built once here, after the base binding has started; changing the bound
		// value later does not rebuild it unless UpdateBindingMy is called again.
		UpdateBindingMy();
	}


    GameObject go;
    Player curPlayer;
	public void UpdateBindingMy()
	{
        var context = GetContext(Path);
		if(context == null)
		{
			Debug.LogWarning("NguiTexture.UpdateBinding - context is null");
			return;
		}

        _goContex = context.FindProperty<GameObject>(Path, this);
		if(_goContex == null)
		{
			Debug.LogWarning("NguiGameObjectBinding - go is null");
		}
        else if (_goContex.GetValue() != null){

            GameObject gameobject = _goContex.GetValue();


            // Match is by reference to item.go; with no match curPlayer stays null and Update
            // returns at once, so the preview neither grays nor spins.
            foreach (var item in GameLogic.inst.playersObject){
                if (item.go == gameobject)
                {
                    curPlayer = item;
                    break;
                }
            }




            // The copy is created at this widget's pose, then reparented. Rotation is overwritten
            // in world space, and z is set after parenting, so 200 is a distance along this
            // transform's local z.
            go = GameObject.Instantiate(gameobject, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
            go.layer = gameObject.layer;
            go.transform.parent = gameObject.transform;
            go.transform.rotation = Quaternion.Euler(10, -225, -10);
            go.transform.localScale = Vector3.one * 12f;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 200);
            // Stores the opposite of the current flag so the first Update sees a mismatch and
            // applies the shader; for example isBuy false gives true here, and the first frame
            // switches to grayscale.
            if (curPlayer != null) appliedIsBuy = !curPlayer.isBuy;
        }
        else
        {
            Debug.LogWarning("NguiGameObjectBinding - go.GetValue() is null");
        }
       
	}

    bool appliedIsBuy;
    void Update(){
        if (curPlayer == null) return;
        bool isBuy = curPlayer.isBuy;

        if (appliedIsBuy != isBuy){
            appliedIsBuy = isBuy;
            // renderer.material gives this renderer its own material instance, so the swap changes
            // only this preview.
            Renderer  renderer = go.GetComponentInChildren<Renderer>();
            if (renderer != null){
                // The original shader must be captured before the first assignment below
                // overwrites it.
                if (sShader == null) sShader = renderer.material.shader;

                if (sShaderGrey == null) sShaderGrey = Shader.Find("ImageProc Grayscale");

                if (!isBuy){
                    renderer.material.shader = sShaderGrey;
                }
                else{
                    renderer.material.shader = sShader;
                }

            }
        }

        

        if(isBuy){
            // The first bought preview to run Update becomes the spinner and turns 25 degrees per
            // second about its local up axis (50 after 2 s). Others copy its world rotation. If
            // the spinner is destroyed, Unity's == null becomes true and the next bought preview
            // takes over.
            if(spinner == null)  spinner = go.transform;
            if (spinner == go.transform)
            {
                go.transform.Rotate(Vector3.up * 25 * Time.deltaTime);
            }
            else
            {
                go.transform.rotation = spinner.rotation;
            }

        }
    }

    static Transform spinner;
}

[Serializable]
[AddComponentMenu("NGUI/NData/Ngui GameObject Binding")]
public class NguiGameObjectBindingTemp : NguiBinding
{
    private EZData.Property<GameObject> _goContex;





    public override void Start()
    {
        base.Start();
        UpdateBindingMy();
    }


    GameObject go;
    Player curPlayer;
    public void UpdateBindingMy()
    {
        var context = GetContext(Path);
        if (context == null)
        {
            Debug.LogWarning("NguiTexture.UpdateBinding - context is null");
            return;
        }

        _goContex = context.FindProperty<GameObject>(Path, this);
        if (_goContex == null)
        {
            Debug.LogWarning("NguiGameObjectBinding - go is null");
        }
        else if (_goContex.GetValue() != null)
        {

            GameObject gameobject = _goContex.GetValue();


            foreach (var item in GameLogic.inst.playersObject)
            {
                if (item.go == gameobject)
                {
                    curPlayer = item;
                    break;
                }
            }




            go = GameObject.Instantiate(gameobject, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
            go.layer = gameObject.layer;
            go.transform.parent = gameObject.transform;
            go.transform.rotation = Quaternion.Euler(10, -225, -10);
            go.transform.localScale = Vector3.one * 12;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 200);
            if (curPlayer != null) appliedIsBuy = !curPlayer.isBuy;
        }
        else
        {
            Debug.LogWarning("NguiGameObjectBinding - go.GetValue() is null");
        }

    }

    bool appliedIsBuy;
    void Update()
    {
        // Returns until a copy was instantiated, so a failed lookup in UpdateBindingMy leaves this
        // idle.
        if (go == null) return;

        // Fixed to true, so every preview spins; curPlayer is looked up but not read here. The
        // static spinner below belongs to this class alone, apart from the one in
        // NguiGameObjectBinding.
        bool isBuy = true;

        if (appliedIsBuy != isBuy)
        {
            appliedIsBuy = isBuy;
        }



        if (isBuy)
        {
            if (spinner == null) spinner = go.transform;
            if (spinner == go.transform)
            {
                go.transform.Rotate(Vector3.up * 25 * Time.deltaTime);
            }
            else
            {
                go.transform.rotation = spinner.rotation;
            }

        }
    }

    static Transform spinner;
}
