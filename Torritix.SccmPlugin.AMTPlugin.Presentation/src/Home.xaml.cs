using System.Windows;
using System.Windows.Controls;

using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;

using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
	/// <summary>
	/// Interaction logic for Home.xaml
	/// </summary>
	public partial class Home : UserControl
	{
		public Home()
		{
			this.InitializeComponent();
		}
                    
	}//End class
}
