/*
 * Keeps a table of which cell each registered grid object occupies, over a window of rows that
 * slides forward as rows are removed, plus static raycast helpers against the Land layer.
 * Register, unregister and RemoveRows calls only set a dirty flag. The next Update clears the
 * table and places every object again from its current position. IsFree and CanJump read the
 * table, and GetValidPos snaps a point to the 9-unit cells and the ground height.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Sybetro
{
	public class Grid : MonoBehaviour
	{
		public const int CELL_SIZE = 9;
		public const int COLS = 9;
		/// <summary>
		/// 9 columns by 40 rows gives 360 cells.
		/// </summary>
		public const int GRID_SIZE = COLS * 20 * 2;
		
		/// <summary>
		/// Rays start at height 3 and reach 5 units down, so they find ground between y 3 and y -2.
		/// </summary>
		private const float CHECK_HEIGHT = 3f;
		private const float CHECK_DISTANCE = 5f;
		
		private List<GridObject> gridObjects;
		private GridObject[] grid;
		/// <summary>
		/// Number of rows dropped from the front of the window; table rows are counted from it.
		/// </summary>
		private int offsetRows;
		private bool canRefresh = true;
		
		public static Grid inst { get; private set; }
		
		#region Base funcs
		
		public void RegisterObject(GridObject obj)
		{
			canRefresh = true;
			gridObjects.Add(obj);
		}

		public void UnregisterObject(GridObject obj)
		{
			gridObjects.Remove(obj);
			canRefresh = true;
		}

		public void RemoveRows(int rows)
		{
			offsetRows += rows;
			canRefresh = true;
		}
		
		
		#endregion
		
		#region Main logic
		
		private GridObject SafeGetObject(Vector3 point)
		{
			int index = GetIndexByPosition(point);
			
			// An index of -1 returns null, so IsFree reports points outside the window as free,
			// while CanJump rejects them first.
			if (index >= 0) {
				return grid[index];
			}
			
			return null;
		}
	
		public bool IsFree(Vector3 point)
		{
			return SafeGetObject(point) == null;
		}
		
		public bool CanJump(Vector3 point)
		{
			int index = GetIndexByPosition(point);
			if (index == -1)	return false;
			
			GridObject obj = SafeGetObject(point);
			return obj == null || obj.type == GridObject.Type.Bonus;
		}

		private void ClearGrid()
		{
			for (int i = 0; i < GRID_SIZE; i++) {
				grid[i] = null;
			}
		}
		
		private void RefreshGrid()
		{
			ClearGrid();
			
			for (int i = 0, len = gridObjects.Count; i < len; i++) {
				GridObject cur = gridObjects[i];
				// Objects outside the window are skipped; when two objects share a cell, the later
				// one in the list stays in the table.
				ValidSetPosition(cur.transform.position, cur);
			}
		}

		private bool ValidSetPosition(Vector3 pos, GridObject obj)
		{
			int index = GetIndexByPosition(pos);
			if (index == -1) {
				return false;
			}
			
			grid[index] = obj;
			return true;
		}
		
		#endregion

		#region Static helpers
		
		/// <summary>
		/// Returns the valid pos.
		/// </summary>
		/// <returns>The valid pos.</returns>
		/// <param name="value">Value.</param>
		public static Vector3 GetValidPos(Vector3 value)
		{
			Vector3 pos = value;
			// Rounds to the nearest cell centre: x 40 gives 40 / 9 ≈ 4.44, which rounds to 4, so x
			// becomes 36.
			pos.x = Mathf.RoundToInt(value.x / CELL_SIZE) * CELL_SIZE;
			pos.z = Mathf.RoundToInt(value.z / CELL_SIZE) * CELL_SIZE;
			pos.y = GetValidHeight(pos);
			return pos;
		}
		
		public static float GetValidHeight(Vector3 pos)
		{
			float output = 0f;
			RaycastHit hitInfo;
			if (RaycastPoint(pos, out hitInfo)) {
				// Height is 3 minus the hit distance, so ground hit 3 units below the ray start
				// gives 0; no hit also gives 0.
				output = CHECK_HEIGHT - hitInfo.distance;	
			}
			
			return output;
		}
		
		public static bool IsLog(Vector3 pos)
		{
			LogObject log = GetLog(pos);
			return log != null;
		}
		
		public static LogObject GetLog(Vector3 pos)
		{
			Transform obj = GetObject(pos);
			// Only a Land-layer hit tagged Log counts.
			if (obj != null && obj.tag == "Log") {
				return obj.GetComponent<LogObject>();
			}
			return null;
		}
		
		public static Transform GetObject(Vector3 point)
		{
			RaycastHit hitInfo;
			if (RaycastPoint(point, out hitInfo)) {
				return hitInfo.transform;
			}
			
			return null;
		}
		
		public static bool RaycastPoint(Vector3 point, out RaycastHit hitInfo)
		{
			point.y = CHECK_HEIGHT;
			return Physics.Raycast(point, Vector3.down, out hitInfo, CHECK_DISTANCE, LayerMask.GetMask("Land"));
		}
		
		#endregion
		
		/// <summary>
		/// Both the int cast and integer division truncate toward zero. For example, (40, 0, 95)
		/// with offsetRows 2 gives column 4, row 10 - 2 = 8 and index 4 + 8 * 9 = 76; indexes from
		/// 360 up return -1.
		/// </summary>
		private int GetIndexByPosition(Vector3 pos)
		{
			int col = (int)pos.x / CELL_SIZE;
			int row = (int)pos.z / CELL_SIZE - offsetRows;
			if (col < 0 || row < 0 || col >= COLS) {
				return -1;
			}
			int index = col + row * COLS;
			
			if (index < GRID_SIZE)
				return index;

			return -1;
		}
		
		private void Awake()
		{
			// A second Grid logs an error and does not become inst or create its own tables.
			if (inst != null) {
				Debug.LogError("Grid already exists!");
				return;
			}
			
			inst = this;
			
			gridObjects = new List<GridObject>();
			grid = new GridObject[GRID_SIZE];
		}
		
		private void Start()
		{
			offsetRows = 0;
			
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
		}
		
		private void Update()
		{
			// Rebuilding at most once per frame handles any number of register, unregister and
			// row-removal calls together.
			if (canRefresh) {
				canRefresh = false;
				RefreshGrid();
			}
		}
		
		private void OnDisable()
		{
			// With inst null, GridObject and GridBlock skip their grid calls.
			inst = null;
		}
	}
}
