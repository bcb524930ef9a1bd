using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using CbfsMemDrive;

namespace callback.CBFSStorage {
/// <summary>
/// <para><b>Design-time UI editor.</b></para>
/// <para>You probably don&#39;t want to use this type&#39;s properties/events. This type is supposed
/// to be used by the Visual Studio Integration Tool users. Please refer to the Visual Studio Integration
/// Tool documentation to see how this type is configured and used.
/// &nbsp;Use the "Cbmemdrive" component&#39;s "About CBFS Storage&nbsp;for .NET Designtime..." to activate the dialog.</para>
/// </summary>
[ComVisible(false)]
public class AboutCbmemdriveTypeEditor : AboutUrlEditor
{
	/// <summary>
	/// Ignores the edited value and opens the About page instead.
	/// </summary>
	public override System.Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, System.Object value)
	{
		// The page is chosen by the number 3, passed with the editor arguments.
		return base.OpenAboutPage(3,context, provider, value);
	}
}

}
