/*
 * Builds the tips panel: a 600 px wide sliced background holding a centred, wrapped tip text. The
 * height is derived from the measured text.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;
namespace Melrelix.UserInterface.Controls
{
	internal class LocationWingsTips : AppControl
	{
		public LocationWingsTips()
		{
			construct();
		}
		
		private void construct()
		{
			// The width is set first, so the text's line width and centre can be computed before
			// the height is known.
			size=V( 600,0 );
			
			Slice9Panel panelBg=new Slice9Panel( CommonBundle.black_panel_bg );
			panelBg.parent=this;
			
			TextField infoLabel=new TextField( this,AppFont.FONT_35 );
			infoLabel.lineWidth=size.X-60;
			infoLabel.position=V(size.X*0.5f,30);
			infoLabel.hAlignment=HAlign.CENTER;
			infoLabel.text=messages.formulaTip;
			
			// The height is the text height plus 60 of padding plus 49. For example, a 100 px text
			// gives 209, and the background is drawn 50 px taller, at 259.
			size=V( 600,infoLabel.textHeight+60+49 );
			
			panelBg.size=V(size.X,size.Y+50);
		}
	}
}
