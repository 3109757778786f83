/*
 * Passes a language provider from the blackboard into a module factory, but only when the factory
 * is one of the two types that accept one.
 */
using AudioUpdater;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Tasks/Audio Updating")]
	public class InjectLanguageProviderActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<AbstractModuleFactoryBehaviour> _moduleFactory;
		[RequiredField]
		public BBParameter<ForceBandAudioLanguageProviderBehaviour> _languageProvider;

		protected override void OnExecute ()
		{
			// Each setter call goes through the concrete type. The change-language check runs
			// first, so a factory that matched both types would take only that branch.
			if (_moduleFactory.value is ChangeLanguageModuleFactoryBehaviour) 
			{
				var changeLanguageFactory = _moduleFactory.value as ChangeLanguageModuleFactoryBehaviour;
				changeLanguageFactory.SetAudioLanguageProvider (_languageProvider.value);
			} 
			else if (_moduleFactory.value is AudioUpdaterModuleFactoryBehaviour) 
			{
				var audioUpdaterFactory = _moduleFactory.value as AudioUpdaterModuleFactoryBehaviour;
				audioUpdaterFactory.SetAudioLanguageProvider (_languageProvider.value);
			} 
			else 
			{
				// A factory that is not supported only logs an error. The task still ends with
				// success below, so the tree keeps going.
				Debug.LogError ("InjectLanguageProviderActionTask.OnExecute - the specified module factory does not support setting an audio language provider.");
			}

			EndAction (true);

			base.OnExecute ();
		}
	}
}
