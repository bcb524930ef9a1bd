/*
 * A type editor that asks for a modal style when a context with an instance exists; OpenAboutPage
 * builds a query address from two lookups, passes it to Process.Start and returns a fixed label.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace CbfsMemDrive {
[System.Runtime.InteropServices.ComVisible(false)]
public class AboutUrlEditor : System.Drawing.Design.UITypeEditor {
public Object OpenAboutPage(int productIndex, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, Object value) {
 // An exception from the lookup is swallowed, which leaves codeIndex at 0 and serial at null, and
 // null concatenates as empty text.
 int codeIndex = 0; string serial = null; try { serial = SerialLookup.q(productIndex, null, ref codeIndex, ref serial, false); } catch (Exception) { } 
 // The letter is 'A' plus the index, so index 2 gives 'C'.
 char codeChar = (char)(65 + codeIndex); string url = "http://www.vendor.example/about/?prod=CSNFA&code=" + codeChar + "&bld=8031&nodeid=" + NodeIdentifier.o() + "&sno=" + serial;
Process.Start(url);
 return "CBFS Storage 2020 [Build 8031]"; }
 public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext c) {
if (!(c == null || c.Instance == null)) return System.Drawing.Design.UITypeEditorEditStyle.Modal; return base.GetEditStyle(c); }
}
}
