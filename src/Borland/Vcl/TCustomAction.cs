using System;
using System.ComponentModel;
using Borland.Delphi;

namespace Borland.Vcl
{
	/// <summary>
	/// An action with the values the controls linked to it take over: caption, enabled, hint,
	/// visible and help context.
	/// </summary>
	[TUnitName("Borland.Vcl.ActnList")]
	public class TCustomAction : TBasicAction
	{
		internal string FCaption = "";
		internal bool FEnabled = true;
		internal string FHint = "";
		internal bool FVisible = true;
		internal THelpContext FHelpContext;

		public TCustomAction(Component AOwner) : base(AOwner)
		{
		}

		public string Caption
		{
			get { return FCaption; }
			set { FCaption = value; }
		}

		public bool Enabled
		{
			get { return FEnabled; }
			set { FEnabled = value; }
		}

		public string Hint
		{
			get { return FHint; }
			set { FHint = value; }
		}

		public bool Visible
		{
			get { return FVisible; }
			set { FVisible = value; }
		}

		public THelpContext HelpContext
		{
			get { return FHelpContext; }
			set { FHelpContext = value; }
		}
	}
}
