using System;
using UnityEngine;
// ReSharper disable once CheckNamespace
[Serializable]
// ReSharper disable once InconsistentNaming
[AddComponentMenu("NGUI/NData/Animation Complite Binding")]
public class AnimationCompliteBinding : NguiCommandBinding
{
	public void OnAnimationComplite()
	{
		// No command is bound until the base binding resolves one, so the call is skipped until
		// then.
		if(_command == null)
			return;
		
		_command.DynamicInvoke();
	}
}
