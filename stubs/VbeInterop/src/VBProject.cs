// Stand-in for the VBA editor object model (Microsoft.Vbe.Interop), not served: a project holds named modules of
// source text; nothing is compiled or run. A second module of the same name is refused as the VBA editor does.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Vbe.Interop
{
    public enum vbext_ComponentType { vbext_ct_StdModule = 1, vbext_ct_ClassModule = 2, vbext_ct_MSForm = 3, vbext_ct_Document = 100 }

    public class VBProject
    {
        public VBComponents VBComponents { get; } = new VBComponents();
    }

    public class VBComponents : List<VBComponent>
    {
        public VBComponent Add(vbext_ComponentType ComponentType)
        {
            var c = new VBComponent(this) { Type = ComponentType, Name = "Module" + (Count + 1) };
            base.Add(c);
            return c;
        }
    }

    public class VBComponent
    {
        private readonly VBComponents _owner;
        private string _name;
        internal VBComponent(VBComponents owner) { _owner = owner; }
        public vbext_ComponentType Type { get; internal set; }
        public string Name
        {
            get => _name;
            set
            {
                if (_owner.Exists(c => c != this && string.Equals(c._name, value, System.StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("Name conflicts with existing module", -2146795475);
                _name = value;
            }
        }
        public CodeModule CodeModule { get; } = new CodeModule();
    }

    public class CodeModule
    {
        public string Text { get; private set; } = "";
        public void AddFromString(string String) => Text += String;
    }
}
