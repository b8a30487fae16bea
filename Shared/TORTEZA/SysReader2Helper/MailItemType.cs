/*
 * Names the item kinds as a serializable enum whose members number from zero in order.
 */
using System;

namespace TORTEZA.SysReader2Helper
{
	[Serializable]
	public enum MailItemType
	{
		/// <summary>
		/// Invalid is zero, so an unset field of this type reads as Invalid.
		/// </summary>
		Invalid,
		Contact,
		Appointment,
		DistList,
		Note,
		StickyNote,
		Task,
		MessageManager,
		MicrosoftMigrationStatus,
		RuleOrganizer,
		RuleMessage,
		ExtendedRuleMessage,
		ConfigurationRssRule,
		Journal
	}
}
