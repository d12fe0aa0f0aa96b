/*
 * Chooses the "selected" template for the item an ItemsControl has selected, and "normal" for
 * every other item.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace App.StudySkillSelector
{
	[RegisteredName( "StudySkillTemplateSelector" )]
	class StudySkillTemplateSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate( object item, ViewModelBase container )
		{
			ItemsControl itemsControl = ( object )container as ItemsControl;
			object selected = itemsControl.SelectedItem;
			// The comparison is by reference, so an equal but separate instance gets "normal".
			if( object.ReferenceEquals( item, selected ) )
			{
				return FindTemplate( "selected" );
			}
			return FindTemplate( "normal" );
		}
	}
}
