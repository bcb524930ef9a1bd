/*
 * Parses one "name[index]=value" entry and converts its value to a bool or int on request. The
 * constructor splits at the first '=', strips an opening double quote and can turn backslash
 * escapes into characters. It then takes any bracketed part out of the name as the index. Entries
 * without '=' are marked bare.
 */
using System;
using System.Globalization;
namespace CbVaultBinding {
internal sealed class Setting {
public Setting(string a) : this(a, false) {
}
String name = "";
String value = "";
bool bare = false;
String index = "";
public Setting(String a, bool unescape) {
// Null or empty input leaves every field at its default, with bare false.
if (a == null || a.Length == 0) {
return;
}
int c = a.IndexOf("=", StringComparison.Ordinal);
if (c == -1) {
bare = true;
name = a.Trim();
}
else {
name = EncodingHelper.K(a, 0, c).Trim();
if (c < a.Length - 1)
value = EncodingHelper.r(a, c + 1).Trim();

if (value.StartsWith("\"", StringComparison.Ordinal)) {
int l = value.Length;
// A missing closing quote is tolerated.
if (value[l - 1] == '"')
l--;
value = EncodingHelper.K(value, 1, l);
if (unescape) {
BufferWriter s = new BufferWriter();
for (int t = 0; t < value.Length; t++) {
// A trailing lone backslash is kept. Any escaped character other than r, n or t stands for itself,
// so \" gives ".
if (value[t] == '\\' && t + 1 < value.Length) {
t++;
if (value[t] == 'r')
s.Append('\r');
else if (value[t] == 'n')
s.Append('\n');
else if (value[t] == 't')
s.Append('\t');
else
s.Append(value[t]);
}
else
s.Append(value[t]);

}
value = s.ToText();
}
}
}
c = name.IndexOf("[", StringComparison.Ordinal);
if (c != -1) {
int ce = name.IndexOf("]", c, StringComparison.Ordinal);
// An unclosed '[' takes the rest of the name as the index.
if (ce < 0)
ce = name.Length;
if (ce != c) {
index = EncodingHelper.K(name, c + 1, ce).Trim();
}
name = EncodingHelper.K(name, 0, c) + (ce == name.Length ? "" : EncodingHelper.r(name, ce + 1));
}
}
public bool IsBare() {
return bare;
}
public bool HasName(String a) {
return EncodingHelper.C(name, a);
}
public String GetName() {
return name;
}
public String GetValue() {
return value;
}
public String GetRawValue() {
return value;
}
public bool GetBool() {
String a = value.ToLower(CultureInfo.InvariantCulture).Trim();
if (a.Equals("1") || a.Equals("yes") || a.Equals("true"))
return true;
else if (a.Equals("0") || a.Equals("no") || a.Equals("false"))
return false;
// Only 1, yes, true, 0, no and false, in any case, are accepted.
throw new VaultException(202, "Error parsing boolean value \"" + name + "\": [" + value + "]");
}
public int GetInt() {
String a = value.ToLower(CultureInfo.InvariantCulture).Trim();
if (a.Equals("1") || a.Equals("yes") || a.Equals("true"))
return 1;
else if (a.Equals("0") || a.Equals("no") || a.Equals("false"))
return 0;
else {
try {
if (a.StartsWith("0x", StringComparison.Ordinal))
return (int) EncodingHelper.O(EncodingHelper.r(a, 2));
else
return int.Parse(a);
}
catch (Exception) {
throw new VaultException(202, "Error parsing integer value \"" + name + "\": [" + value + "]");
}
}
}
}
}
