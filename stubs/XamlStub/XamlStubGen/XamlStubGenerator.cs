// Compile-only stand-in for the WinUI XAML compiler (pass 1 + checks), for non-Windows builds.
// Emits the members the real XAML compiler would add to x:Class partial classes
// (x:Name fields, InitializeComponent, Bindings, App Main / IXamlMetadataProvider) and
// C# statements that make the C# compiler type-check event handlers and x:Bind paths.
// The produced assembly is NOT a working app; it only proves the code compiles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Diagnostics;
using Microsoft.CodeAnalysis.Text;

namespace XamlStubGen
{
    [Generator]
    public sealed class XamlStubGenerator : IIncrementalGenerator
    {
        internal const string PresentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        internal const string XNs = "http://schemas.microsoft.com/winfx/2006/xaml";

        static readonly DiagnosticDescriptor XmlError = new DiagnosticDescriptor(
            "XSTUB001", "XAML parse error", "{0}", "XamlStub", DiagnosticSeverity.Error, true);
        static readonly DiagnosticDescriptor UnknownType = new DiagnosticDescriptor(
            "XSTUB002", "Unknown XAML type", "The type '{0}' was not found", "XamlStub", DiagnosticSeverity.Error, true);
        static readonly DiagnosticDescriptor UnknownMember = new DiagnosticDescriptor(
            "XSTUB003", "Unknown XAML member", "The member '{0}' was not found on type '{1}'", "XamlStub", DiagnosticSeverity.Error, true);
        static readonly DiagnosticDescriptor Unsupported = new DiagnosticDescriptor(
            "XSTUB004", "x:Bind not checked", "x:Bind path '{0}' was not checked: {1}", "XamlStub", DiagnosticSeverity.Warning, true);

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(f => f.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Combine(context.AnalyzerConfigOptionsProvider)
                .Select((p, ct) =>
                {
                    var o = p.Right.GetOptions(p.Left);
                    o.TryGetValue("build_metadata.AdditionalFiles.XamlStubKind", out var kind);
                    o.TryGetValue("build_metadata.AdditionalFiles.XamlStubRelativePath", out var rel);
                    return (File: p.Left, Kind: kind ?? "", Rel: rel ?? "");
                })
                .Where(x => x.Kind.Length > 0)
                .Collect();

            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) =>
            {
                var resolver = new TypeResolver(pair.Right);
                int n = 0;
                foreach (var f in pair.Left)
                {
                    var text = f.File.GetText(spc.CancellationToken);
                    if (text == null) continue;
                    var gen = new FileGenerator(f.File.Path, f.Rel, f.Kind == "ApplicationDefinition", text.ToString(), resolver, spc);
                    string src = gen.Generate();
                    if (src != null)
                        spc.AddSource($"{Path.GetFileNameWithoutExtension(f.File.Path)}.{n++}.xamlstub.g.cs", SourceText.From(src, Encoding.UTF8));
                }
            });
        }

        internal static Location Loc(string path, IXmlLineInfo li)
        {
            int line = li != null && li.HasLineInfo() ? li.LineNumber - 1 : 0;
            int col = li != null && li.HasLineInfo() ? li.LinePosition - 1 : 0;
            var pos = new LinePosition(Math.Max(line, 0), Math.Max(col, 0));
            return Location.Create(path, new TextSpan(0, 0), new LinePositionSpan(pos, pos));
        }

        internal static void Report(SourceProductionContext spc, DiagnosticDescriptor d, string path, IXmlLineInfo li, params object[] args)
            => spc.ReportDiagnostic(Diagnostic.Create(d, Loc(path, li), args));

        sealed class TypeResolver
        {
            // Namespaces that the WinUI default XAML namespace maps to.
            static readonly string[] DefaultNamespaces =
            {
                "Microsoft.UI.Xaml", "Microsoft.UI.Xaml.Controls", "Microsoft.UI.Xaml.Controls.Primitives",
                "Microsoft.UI.Xaml.Data", "Microsoft.UI.Xaml.Documents", "Microsoft.UI.Xaml.Input",
                "Microsoft.UI.Xaml.Media", "Microsoft.UI.Xaml.Media.Animation", "Microsoft.UI.Xaml.Media.Imaging",
                "Microsoft.UI.Xaml.Media.Media3D", "Microsoft.UI.Xaml.Navigation", "Microsoft.UI.Xaml.Shapes",
                "Microsoft.UI.Xaml.Automation", "Microsoft.UI.Xaml.Automation.Peers", "Microsoft.UI.Xaml.Markup",
                "Windows.UI", "Windows.Foundation", "Windows.UI.Text", "Microsoft.UI.Text"
            };
            readonly Compilation _c;
            readonly Dictionary<string, INamedTypeSymbol> _cache = new Dictionary<string, INamedTypeSymbol>();
            public readonly INamedTypeSymbol FrameworkTemplate;
            public TypeResolver(Compilation c)
            {
                _c = c;
                FrameworkTemplate = c.GetTypeByMetadataName("Microsoft.UI.Xaml.FrameworkTemplate");
            }

            public INamedTypeSymbol ByMetadataName(string n)
            {
                if (_cache.TryGetValue(n, out var t)) return t;
                t = _c.GetTypeByMetadataName(n);
                _cache[n] = t;
                return t;
            }

            public static string ClrNamespace(string xmlns)
            {
                if (xmlns.StartsWith("using:", StringComparison.Ordinal)) return xmlns.Substring(6);
                if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal))
                {
                    var s = xmlns.Substring(14);
                    int semi = s.IndexOf(';');
                    return semi >= 0 ? s.Substring(0, semi) : s;
                }
                return null;
            }

            public INamedTypeSymbol Resolve(string xmlns, string name)
            {
                if (xmlns == PresentationNs)
                {
                    foreach (var ns in DefaultNamespaces)
                    {
                        var t = ByMetadataName(ns + "." + name);
                        if (t != null && t.DeclaredAccessibility == Accessibility.Public) return t;
                    }
                    return null;
                }
                if (xmlns == XNs)
                {
                    switch (name)
                    {
                        case "String": return ByMetadataName("System.String");
                        case "Int32": return ByMetadataName("System.Int32");
                        case "Int64": return ByMetadataName("System.Int64");
                        case "Double": return ByMetadataName("System.Double");
                        case "Single": return ByMetadataName("System.Single");
                        case "Boolean": return ByMetadataName("System.Boolean");
                        case "Object": return ByMetadataName("System.Object");
                        default: return null;
                    }
                }
                var clr = ClrNamespace(xmlns);
                return clr == null ? null : ByMetadataName(clr + "." + name);
            }

            public bool IsTemplate(INamedTypeSymbol t)
            {
                for (var b = t; b != null; b = b.BaseType)
                    if (FrameworkTemplate != null && SymbolEqualityComparer.Default.Equals(b, FrameworkTemplate)) return true;
                return false;
            }

            public static ISymbol FindMember(INamedTypeSymbol t, string name)
            {
                for (var b = t; b != null; b = b.BaseType)
                    foreach (var m in b.GetMembers(name))
                        if (m is IPropertySymbol || m is IEventSymbol || m is IFieldSymbol) return m;
                return null;
            }
        }

        static string G(ITypeSymbol t) => t.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);

        sealed class FileGenerator
        {
            readonly string _path, _rel; readonly bool _isApp; readonly string _text;
            readonly TypeResolver _r; readonly SourceProductionContext _spc;
            readonly List<string> _fields = new List<string>();
            readonly StringBuilder _checks = new StringBuilder();
            readonly List<string> _templateChecks = new List<string>();
            bool _usesBind;
            int _local;

            public FileGenerator(string path, string rel, bool isApp, string text, TypeResolver r, SourceProductionContext spc)
            { _path = path; _rel = rel; _isApp = isApp; _text = text; _r = r; _spc = spc; }

            string Line(IXmlLineInfo li) =>
                li != null && li.HasLineInfo() ? $"#line {li.LineNumber} \"{_path.Replace("\\", "\\\\")}\"\n" : "";

            public string Generate()
            {
                XDocument doc;
                try { doc = XDocument.Parse(_text, LoadOptions.SetLineInfo); }
                catch (XmlException e)
                {
                    Report(_spc, XmlError, _path, null, e.Message);
                    return null;
                }
                var root = doc.Root;
                var cls = (string)root.Attribute(XName.Get("Class", XNs));
                if (string.IsNullOrEmpty(cls)) return null; // resource dictionary without code-behind
                var rootType = _r.Resolve(root.Name.NamespaceName, root.Name.LocalName);
                if (rootType == null)
                {
                    Report(_spc, UnknownType, _path, root, root.Name.LocalName);
                    return null;
                }
                int dot = cls.LastIndexOf('.');
                string ns = dot > 0 ? cls.Substring(0, dot) : null;
                string name = dot > 0 ? cls.Substring(dot + 1) : cls;

                Walk(root, rootType, inTemplate: false, bindRoot: null, isRoot: true);

                var sb = new StringBuilder();
                sb.Append("// <auto-generated/>\n#nullable disable\n#pragma warning disable 0169, 0649, 0414, 0618, CS8669\n");
                if (ns != null) sb.Append($"namespace {ns}\n{{\n");
                string uri = "ms-appx:///" + (_rel.Length > 0 ? _rel : Path.GetFileName(_path)).Replace('\\', '/');
                if (_isApp)
                {
                    sb.Append("#if !DISABLE_XAML_GENERATED_MAIN\n    public static class Program\n#else\n    public static class XamlGeneratedProgram\n#endif\n    {\n");
                    sb.Append("        [global::System.STAThreadAttribute]\n#if !DISABLE_XAML_GENERATED_MAIN\n        static void Main(string[] args)\n#else\n        static void XamlGeneratedMain(string[] args)\n#endif\n        {\n");
                    sb.Append("            global::WinRT.ComWrappersSupport.InitializeComWrappers();\n");
                    sb.Append($"            global::Microsoft.UI.Xaml.Application.Start((p) => {{\n                var context = new global::Microsoft.UI.Dispatching.DispatcherQueueSynchronizationContext(global::Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread());\n                global::System.Threading.SynchronizationContext.SetSynchronizationContext(context);\n                new {name}();\n            }});\n        }}\n    }}\n\n");
                    sb.Append($"    partial class {name} : {G(rootType)}, global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider\n    {{\n");
                    sb.Append("        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(global::System.Type type) => null;\n");
                    sb.Append("        public global::Microsoft.UI.Xaml.Markup.IXamlType GetXamlType(string fullName) => null;\n");
                    sb.Append("        public global::Microsoft.UI.Xaml.Markup.XmlnsDefinition[] GetXmlnsDefinitions() => new global::Microsoft.UI.Xaml.Markup.XmlnsDefinition[0];\n");
                }
                else
                {
                    sb.Append($"    partial class {name} : {G(rootType)}\n    {{\n");
                }
                foreach (var f in _fields) sb.Append(f);
                sb.Append("        private bool _contentLoaded;\n");
                sb.Append("        public void InitializeComponent()\n        {\n            if (_contentLoaded) return;\n            _contentLoaded = true;\n");
                if (_isApp)
                    sb.Append($"            global::Microsoft.UI.Xaml.Application.LoadComponent(this, new global::System.Uri(\"{uri}\"));\n");
                else
                    sb.Append($"            global::Microsoft.UI.Xaml.Application.LoadComponent(this, new global::System.Uri(\"{uri}\"), global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);\n");
                sb.Append("        }\n");
                if (!_isApp) sb.Append("        partial void UnloadObject(global::Microsoft.UI.Xaml.DependencyObject unloadableObject);\n");
                if (_usesBind)
                {
                    sb.Append($"        private interface I{name}_Bindings\n        {{\n            void Initialize();\n            void Update();\n            void StopTracking();\n            void DisconnectUnloadedObject(int connectionId);\n        }}\n");
                    sb.Append($"        private I{name}_Bindings Bindings;\n");
                }
                sb.Append("        private void __XamlStub_Check()\n        {\n");
                sb.Append(_checks);
                sb.Append("#line default\n        }\n");
                foreach (var t in _templateChecks) sb.Append(t);
                sb.Append("    }\n");
                if (ns != null) sb.Append("}\n");
                return sb.ToString();
            }

            void Walk(XElement e, INamedTypeSymbol type, bool inTemplate, INamedTypeSymbol bindRoot, bool isRoot)
            {
                // type is the resolved type of object element e (may be null if unknown)
                var li = (IXmlLineInfo)e;
                if (type != null)
                {
                    var xname = (string)e.Attribute(XName.Get("Name", XNs)) ?? (TypeResolver.FindMember(type, "Name") != null ? (string)e.Attribute("Name") : null);
                    if (!string.IsNullOrEmpty(xname) && !inTemplate)
                    {
                        var mod = ((string)e.Attribute(XName.Get("FieldModifier", XNs)) ?? "private").ToLowerInvariant();
                        if (mod == "notpublic" || mod == "friend") mod = "internal";
                        _fields.Add($"        {mod} {G(type)} {xname};\n");
                    }
                }
                bool template = type != null && _r.IsTemplate(type);
                bool childInTemplate = inTemplate || template;
                var childBindRoot = bindRoot;
                var dt = (string)e.Attribute(XName.Get("DataType", XNs));
                if (!string.IsNullOrEmpty(dt))
                {
                    var t = ResolveQName(e, dt);
                    if (t == null) Report(_spc, UnknownType, _path, li, dt);
                    childBindRoot = t;
                }

                // member checks
                foreach (var a in e.Attributes())
                {
                    if (a.IsNamespaceDeclaration || a.Name.NamespaceName.Length > 0) continue;
                    if (type == null) continue;
                    var aName = a.Name.LocalName;
                    if (aName.Contains(".")) continue; // attached member
                    var member = TypeResolver.FindMember(type, aName);
                    if (member == null)
                    {
                        Report(_spc, UnknownMember, _path, a, aName, type.ToDisplayString());
                        continue;
                    }
                    var v = a.Value.Trim();
                    bool isBind = v.StartsWith("{x:Bind", StringComparison.Ordinal) && v.EndsWith("}");
                    // x:Bind on an element uses the enclosing scope's root; on a template element itself, the outer scope
                    var scopeRoot = bindRoot;
                    bool scopeInTemplate = inTemplate;
                    if (member is IEventSymbol ev)
                    {
                        if (isBind) { _usesBind |= !scopeInTemplate; CheckBind(a, v, scopeRoot, scopeInTemplate, isEvent: true); }
                        else if (!v.StartsWith("{"))
                        {
                            Emit(scopeInTemplate ? null : "", a, $"{{ {G(type)} __e{_local} = null; __e{_local}.{aName} += this.{v}; }}", handlerOnRoot: true);
                            _local++;
                        }
                    }
                    else if (isBind)
                    {
                        _usesBind |= !scopeInTemplate;
                        CheckBind(a, v, scopeRoot, scopeInTemplate, isEvent: false);
                    }
                }

                foreach (var c in e.Elements())
                {
                    if (c.Name.LocalName.Contains("."))
                    {
                        // property element: children are object elements
                        foreach (var cc in c.Elements()) WalkChild(cc, childInTemplate, childBindRoot);
                    }
                    else WalkChild(c, childInTemplate, childBindRoot);
                }
            }

            void WalkChild(XElement c, bool inTemplate, INamedTypeSymbol bindRoot)
            {
                var ns = c.Name.NamespaceName;
                var t = _r.Resolve(ns, c.Name.LocalName);
                if (t == null && (ns == PresentationNs || TypeResolver.ClrNamespace(ns) != null))
                    Report(_spc, UnknownType, _path, c, c.Name.LocalName);
                Walk(c, t, inTemplate, bindRoot, isRoot: false);
            }

            INamedTypeSymbol ResolveQName(XElement scope, string qname)
            {
                int colon = qname.IndexOf(':');
                XNamespace xns = colon > 0 ? scope.GetNamespaceOfPrefix(qname.Substring(0, colon)) : scope.GetDefaultNamespace();
                var local = colon > 0 ? qname.Substring(colon + 1) : qname;
                if (xns == null) return null;
                var ns = xns.NamespaceName;
                var clr = TypeResolver.ClrNamespace(ns);
                if (clr != null && local.Contains("."))
                    return _r.ByMetadataName(clr + "." + local);
                return _r.Resolve(ns, local);
            }

            // Emits a statement under #line mapping; in template scope, into a static method taking the x:DataType.
            void Emit(string templateRootType, XAttribute a, string stmt, bool handlerOnRoot = false)
            {
                var li = (IXmlLineInfo)a;
                if (templateRootType == null || handlerOnRoot)
                {
                    _checks.Append(Line(li)).Append("            ").Append(stmt).Append('\n');
                }
                else
                {
                    _templateChecks.Add($"        private static void __XamlStub_Template{_templateChecks.Count}({templateRootType} __dt)\n        {{\n{Line(li)}            {stmt}\n#line default\n        }}\n");
                }
            }

            void CheckBind(XAttribute a, string v, INamedTypeSymbol root, bool inTemplate, bool isEvent)
            {
                var body = v.Substring("{x:Bind".Length, v.Length - "{x:Bind".Length - 1).Trim();
                string path = null, bindBack = null;
                foreach (var part in SplitTopLevel(body, ','))
                {
                    var p = part.Trim();
                    int eq = IndexOfTopLevel(p, '=');
                    if (eq < 0) { path = p; continue; }
                    var key = p.Substring(0, eq).Trim();
                    var val = p.Substring(eq + 1).Trim();
                    if (key == "Path") path = val;
                    else if (key == "BindBack") bindBack = val;
                }
                if (path == null) path = "";
                if (inTemplate && root == null)
                {
                    Report(_spc, Unsupported, _path, a, path, "no x:DataType in scope");
                    return;
                }
                string rootExpr = inTemplate ? "__dt" : null;
                string expr;
                try
                {
                    expr = path.Length == 0 ? (rootExpr ?? "this") : new PathTranslator(path, rootExpr, a.Parent, this).Translate();
                }
                catch (NotSupportedException ex)
                {
                    Report(_spc, Unsupported, _path, a, path, ex.Message);
                    return;
                }
                string stmt = isEvent ? $"_ = nameof({expr});" : $"_ = {expr};";
                if (bindBack != null && !inTemplate)
                    stmt += $" _ = nameof({bindBack});";
                Emit(inTemplate ? G(root) : null, a, stmt);
            }

            internal string TypeRef(XElement scope, string prefix, string typeName)
            {
                XNamespace xns = prefix == null ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(prefix);
                if (xns == null) throw new NotSupportedException($"unknown prefix '{prefix}'");
                var t = _r.Resolve(xns.NamespaceName, typeName);
                if (t == null) throw new NotSupportedException($"type '{typeName}' not found");
                return G(t);
            }

            static IEnumerable<string> SplitTopLevel(string s, char sep)
            {
                int depth = 0, start = 0; char q = '\0';
                for (int i = 0; i < s.Length; i++)
                {
                    char ch = s[i];
                    if (q != '\0') { if (ch == q) q = '\0'; continue; }
                    if (ch == '\'' || ch == '"') q = ch;
                    else if (ch == '(' || ch == '{' || ch == '[') depth++;
                    else if (ch == ')' || ch == '}' || ch == ']') depth--;
                    else if (ch == sep && depth == 0) { yield return s.Substring(start, i - start); start = i + 1; }
                }
                yield return s.Substring(start);
            }

            // The first top-level part ends where c stands, or is all of s.
            static int IndexOfTopLevel(string s, char c)
            {
                int length = SplitTopLevel(s, c).First().Length;
                return length == s.Length ? -1 : length;
            }
        }

        // x:Bind path -> C# expression. Supports members, function calls, 'strings', numbers,
        // x:True/x:False/x:Null, prefix:Type.Static references, casts ((prefix:Type)Path) and [int] indexers.
        sealed class PathTranslator
        {
            readonly string _s; readonly string _root; readonly XElement _scope; readonly FileGenerator _g;
            int _i;
            public PathTranslator(string s, string root, XElement scope, FileGenerator g) { _s = s; _root = root; _scope = scope; _g = g; }

            public string Translate()
            {
                var e = Expr();
                Ws();
                if (_i != _s.Length) throw new NotSupportedException($"unexpected '{_s.Substring(_i)}'");
                return e;
            }

            void Ws() { while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) _i++; }
            char Peek() { Ws(); return _i < _s.Length ? _s[_i] : '\0'; }

            string Ident()
            {
                Ws();
                int st = _i;
                while (_i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '_')) _i++;
                if (st == _i) throw new NotSupportedException($"identifier expected at {st}");
                return _s.Substring(st, _i - st);
            }

            // prefix:Name or Name
            (string prefix, string name) QName()
            {
                var a = Ident();
                if (_i < _s.Length && _s[_i] == ':') { _i++; return (a, Ident()); }
                return (null, a);
            }

            string Expr()
            {
                string cur = Primary();
                while (true)
                {
                    char c = Peek();
                    if (c == '.') { _i++; var id = Ident(); cur += "." + id; }
                    else if (c == '(') { _i++; cur += "(" + Args() + ")"; }
                    else if (c == '[') { _i++; int st = _i; while (_i < _s.Length && _s[_i] != ']') _i++; var idx = _s.Substring(st, _i - st).Trim(); _i++; cur += "[" + (idx.StartsWith("'") ? "\"" + idx.Trim('\'') + "\"" : idx) + "]"; }
                    else return cur;
                }
            }

            string Args()
            {
                var parts = new List<string>();
                if (Peek() == ')') { _i++; return ""; }
                while (true)
                {
                    parts.Add(Expr());
                    char c = Peek();
                    if (c == ',') { _i++; continue; }
                    if (c == ')') { _i++; break; }
                    throw new NotSupportedException("',' or ')' expected");
                }
                return string.Join(", ", parts);
            }

            string Primary()
            {
                char c = Peek();
                if (c == '\'' || c == '"')
                {
                    int st = ++_i;
                    while (_i < _s.Length && _s[_i] != c) _i++;
                    var lit = _s.Substring(st, _i - st); _i++;
                    return "\"" + lit.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                }
                if (char.IsDigit(c) || c == '-')
                {
                    int st = _i; _i++;
                    while (_i < _s.Length && (char.IsDigit(_s[_i]) || _s[_i] == '.')) _i++;
                    return _s.Substring(st, _i - st);
                }
                if (c == '(')
                {
                    // cast: ( [prefix:]Type ) Expr   |  attached property (Owner.Prop) -> unsupported
                    _i++;
                    var (p, n) = QName();
                    if (Peek() == '.') throw new NotSupportedException("attached property paths are not checked");
                    if (Peek() != ')') throw new NotSupportedException("')' expected");
                    _i++;
                    var inner = Expr();
                    return $"(({_g.TypeRef(_scope, p, n)}){inner})";
                }
                var (prefix, name) = QName();
                if (prefix == "x")
                {
                    if (name == "True") return "true";
                    if (name == "False") return "false";
                    if (name == "Null") return "null";
                    throw new NotSupportedException("x:" + name);
                }
                if (prefix != null) return _g.TypeRef(_scope, prefix, name); // static member access follows
                return _root == null ? "this." + name : _root + "." + name;
            }
        }
    }
}
