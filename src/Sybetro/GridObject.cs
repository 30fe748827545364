/*
 * Marks an object as occupying a Grid cell, either static or bonus, and keeps its Grid
 * registration in step with its enabled state. The isRegistered flag prevents double registration,
 * and calls made while no Grid exists are skipped without changing the flag.
 */
using UnityEngine;
using System;

namespace Sybetro
{
	public class GridObject : MonoBehaviour
	{
		public enum Type
		{
			Static,
			Bonus
		}
		
		public Type type;
		public int cells = 1;
		
		private bool isRegistered;

		#region Registers
		
		public void Register()
		{
			if (isRegistered == false) {
				if (Grid.inst != null) {
					Grid.inst.RegisterObject(this);
					isRegistered = true;
				}
			}
		}

		public void Unregister()
		{
			if (isRegistered == true) {
				if (Grid.inst != null) {
					Grid.inst.UnregisterObject(this);
					isRegistered = false;
				}
			}
		}
		
		private void OnDisable()
		{
			Unregister();
		}

		private void OnEnable()
		{
			Register();
		}
		
		#endregion
	}
}
