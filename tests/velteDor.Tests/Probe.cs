using System; using System.IO; using System.Windows.Forms; using Xunit; using Xunit.Abstractions;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace velteDor.Tests {
public class Probe { ITestOutputHelper o; public Probe(ITestOutputHelper o){this.o=o;}
 public static void Main() {}
 [Fact] public void P() {
  o.WriteLine("exe " + Application.ExecutablePath + " startup " + Application.StartupPath + " base " + AppDomain.CurrentDomain.BaseDirectory + " cfg " + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
  o.WriteLine("common " + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + " thread " + System.Threading.Thread.CurrentThread.GetApartmentState());
  var f = new velteDor.WizardMonSetup(); f.Show(); Application.DoEvents(); o.WriteLine("shown " + f.Text); f.Close();
 }}}
