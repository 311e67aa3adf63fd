using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
public class Probe {
  readonly ITestOutputHelper o; public Probe(ITestOutputHelper o){this.o=o;}
  [Fact] public void P() {
    o.WriteLine(Application.ExecutablePath + " | " + Application.StartupPath + " | " + AppDomain.CurrentDomain.BaseDirectory + " | " + System.Threading.Thread.CurrentThread.GetApartmentState());
    var t = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");
    o.WriteLine(t == null ? "null" : string.Join(",", t.GetFields(BindingFlags.NonPublic|BindingFlags.Instance).Select(f=>f.Name+":"+f.FieldType.Name)));
  }
}
