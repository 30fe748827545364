/*
 * Runs the player's queued actions and handles death, pickups and the end-of-run screenshot. Jump
 * queues a rotate and a scale to 0.9, the jump, then a scale back to 1; Update runs actions in
 * order until it reaches a non-nesting one, so the first scale and rotate play during the jump and
 * the last scale starts after it lands. Release, Sink, Dead and PreDead each end the run
 * differently, removing input, border check and collider, and the summary shows after a
 * screenshot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sybetro
{
	public class PlayerMovent : MonoBehaviour
	{
		const float timeFX = 0.15f;
		
		List<CharAction> actions = new List<CharAction>();
		
		/// <summary>
		/// True while any action is queued; input uses it to hold back rotations.
		/// </summary>
		public bool isFX { get { return actions.Count > 0; } }
		
		void Start()
		{
		}
		
		public void Jump(Vector3 dir)
		{	
			// A CameraFollow is added the first time the player jumps.
			if(GetComponent<CameraFollow>() == null) gameObject.AddComponent<CameraFollow>();
			Rotate(dir);
			Scale(0.9f);
		
			JumpAction action = new JumpAction(transform, timeFX, dir);
			actions.Add(action);
			
			Scale(1);
			Sounds.Play(Sounds.jump);
			
			SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
		}
		
		public void Rotate(Vector3 dir)
		{	
			RotateAction action = new RotateAction(transform, timeFX, dir);
			actions.Add(action);
		}
		
		public void Scale(float end)
		{	
			ScaleAction action = new ScaleAction(transform, timeFX, end);
			actions.Add(action);
		}
		
		public void ClearActions()
		{
			actions.Clear();
		}
		
		public void LeftBorder()
		{
			Release();
		}
		
		public void Sink()
		{
			Release();
			actions.Add(new MoveAction(transform, 0.3f, Vector3.down * 18));
			
			if (FXPrefabs.inst.WaterSplashing != null)
			{
				Transform splash = (Transform)Object.Instantiate(FXPrefabs.inst.WaterSplashing);
				splash.position = transform.position;
				
				Sounds.Play(Sounds.water);
			}
		}

		/// <summary>
		/// Swaps camera follow for CameraDeadFX with the same offset, stops all actions and
		/// control, then shows the summary 0.25 s later.
		/// </summary>
		public void Release()
		{
			SendMessage("OnDead", SendMessageOptions.DontRequireReceiver);
			if (GetComponent<CameraFollow>()){
				gameObject.AddComponent<CameraDeadFX>().cameraOffset = GetComponent<CameraFollow>().cameraOffset; 
				Object.Destroy(GetComponent<CameraFollow>());
			}

			ClearActions();

			Object.Destroy(GetComponent<CheckBordersGame>());
			Object.Destroy(GetComponent<PlayerController>());
			Object.Destroy(GetComponent<BoxCollider>());
			Invoke("PreScreenshot", 0.25f);
		}
		
		public void PreDead()
		{
			gameObject.AddComponent<CameraDeadFX>().cameraOffset = GetComponent<CameraFollow>().cameraOffset;
			Object.Destroy(GetComponent<CameraFollow>());
			SendMessage("OnDead", SendMessageOptions.DontRequireReceiver);
			Object.Destroy(GetComponent<PlayerController>());
			// With a jump queued, marks it dead so its completion shows the anvil after landing.
			if(actions.Count > 0)
			{
				for(int i = 0; i < actions.Count; i++)
				{
					var a = actions[i];
					if(a is JumpAction)
					{
						(a as JumpAction).isDead = true;
						return;
					}
				}
			}
			
			ShowAnvil();
		}
		
		public void ShowAnvil()
		{
			ClearActions();
			
			// Integer Random.Range excludes the upper bound, so any prefab index can be picked.
			GameObject go = (GameObject)Instantiate(GameLogic.inst.DeadPrefabs[Random.Range(0, GameLogic.inst.DeadPrefabs.Length)]);
			go.transform.position = transform.position;
			go.transform.parent = transform.parent;
		}
		
		public void Dead()
		{
			Release();
			// Queued after Release clears the queue, so the flatten still plays.
			Scale(0.1f);
			
			var pos = transform.position;
			pos.y = Grid.GetValidHeight(pos);
			transform.position = pos;
			
			transform.rotation = Quaternion.Euler(0, Random.Range(-45f, 45f) + transform.eulerAngles.y, 0);
			
			Sounds.Play(Sounds.impact);
		}
		
		void PreScreenshot()
		{
			Screenshot();
			UIGame.inst.ShowSummary();
		}
		
		void Update()
		{
			// After a removal i is stepped back so no action is skipped; a non-nesting action ends
			// the pass either way.
			for(int i = 0; i < actions.Count; i++)
			{
				CharAction a = actions[i];
				if(a.Update(Time.deltaTime))
				{
					actions.RemoveAt(i);
					i--;
					// Called after removal, so an OnComplete that clears the queue leaves no stale
					// entry.
					a.OnComplete();
				}
				
				if(!a.isNest) break;
			}
		}
		
		public void OnTriggerEnter(Collider other)
		{
			if(other.tag == "Bonus") {
				Destroy(other.gameObject);
				Instantiate(FXPrefabs.inst.GoldSplashing, transform.position, Random.rotation);
				Sounds.Play(Sounds.coins);
				
				BonusPanel.collected++;
				Ngui.inst.BonusPanel.Refresh();
				return;
			}
			else if(other.tag == "Gold") {
				SendMessage("OnCollectedMoney", SendMessageOptions.DontRequireReceiver);
				Destroy(other.gameObject);
				Instantiate(FXPrefabs.inst.GoldSplashing, transform.position, Random.rotation);
				Sounds.Play(Sounds.coins);
				return;
			}
				
			else switch(other.tag)
			{
				// Terrain tags are ignored; any other tag kills the player.
				case "Road":
				case "Water":
				case "Log":
				case "Land":
				return;
			}
			
			Dead();
			
			// When the hit object's z is over 3 units away, the flatten is cancelled and the
			// player sticks to it, squashed along z.
			if(Mathf.Abs(other.transform.position.z - transform.position.z) > 3)
			{
				ClearActions();
				transform.parent = other.transform;
				transform.localScale = new Vector3(1f, 1f, 0.1f);
				transform.rotation = Quaternion.Euler(0, 0, Random.Range(-45, 45));
			}
		}
		
		public void Screenshot()
		{
			// Uses the main camera's first child camera, enabled only for this render.
			Camera cam = Camera.main.transform.GetChild(0).GetComponent<Camera>();
			cam.enabled = true;
			
			Vector3 v = cam.transform.localPosition;
			if(Screen.height > Screen.width)
			{
				v.x = -3;
				v.y = -40;
				cam.orthographicSize = 20;
			}
			else
			{
				v.x = 0;
				v.y = -22;
				cam.orthographicSize = 17;
			}
			cam.transform.localPosition = v;
			
			// Square side is half the smaller screen side: 1080x1920 gives 540.
			int viewSize = (int)(Mathf.Min(Screen.width, Screen.height) * 0.5f);
			
			Texture2D tex = new Texture2D(viewSize, viewSize, TextureFormat.RGB24, false);
			
			RenderTexture rt = RenderTexture.GetTemporary(viewSize, viewSize, 24);
			
			// ReadPixels reads from the active RenderTexture, so it is set before and cleared
			// after.
			RenderTexture.active = rt;
			cam.targetTexture = rt;
			
			cam.Render();
			
			cam.targetTexture = null;
			
			tex.ReadPixels(new Rect(0, 0, viewSize, viewSize), 0, 0, false);
			tex.Apply();
			RenderTexture.active = null;
			RenderTexture.ReleaseTemporary(rt);
			
			cam.enabled = false;
			
			Ngui.inst.SummaryPanel.ScreenshotTexture = tex;
		}
	}
}
