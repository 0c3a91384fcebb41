/*
 * Checks that every event handler and x:Bind path named in the project's XAML pages exists as a
 * member of the page class named by that page's x:Class. It first locates the source folder, then
 * parses each XAML file with LINQ to XML. It matches each element to a Windows.UI.Xaml type by
 * name so it can tell event attributes from others, and looks members up by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Windows.UI.Xaml.Controls;
using Xunit;

namespace RFIDIM_Mobile.Tests
{
    // Windows 의 XAML 컴파일러가 하는 확인 : XAML 이 부르는 이벤트 처리기와 x:Bind 경로는 그 페이지의 멤버다
    public class XamlJoinTests
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        /// <summary>
        /// Includes private and static members, since handlers are often private.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static string SrcFolder()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output folder until a parent holds src/RFIDIM_Mobile.csproj.
            while (!File.Exists(Path.Combine(folder.FullName, "src", "RFIDIM_Mobile.csproj")))
                folder = folder.Parent;
            return Path.Combine(folder.FullName, "src");
        }

        [Fact]
        public void Every_handler_and_xBind_path_in_a_pages_XAML_is_a_member_of_its_page()
        {
            var xamlTypes = typeof(Page).Assembly.GetExportedTypes();
            var pages = Directory.GetFiles(SrcFolder(), "*.xaml", SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)).ToList();
            // The fixed count makes the test fail if files are added, removed or missed by the
            // scan.
            Assert.Equal(15, pages.Count);

            foreach (string file in pages)
            {
                XElement root = XDocument.Load(file).Root;
                Type page = typeof(Define).Assembly.GetType((string)root.Attribute(X + "Class"), true);
                // Skips property elements such as Grid.Resources, whose local names contain a dot.
                foreach (XElement element in root.DescendantsAndSelf().Where(e => !e.Name.LocalName.Contains(".")))
                {
                    // Null for elements outside Windows.UI.Xaml, so only their x:Bind attributes
                    // get checked.
                    Type type = xamlTypes.FirstOrDefault(t => t.Name == element.Name.LocalName && t.Namespace.StartsWith("Windows.UI.Xaml"));
                    foreach (XAttribute attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
                    {
                        // "{x:Bind Vm.Name, Mode=OneWay}" becomes "Vm", so only a path's first
                        // segment is checked; other attributes count only when named after an
                        // event of the element's type.
                        string member = attribute.Value.StartsWith("{x:Bind ") ? attribute.Value.Substring(8).TrimEnd('}').Split('.', ',')[0].Trim()
                            : type?.GetEvent(attribute.Name.LocalName) != null ? attribute.Value : null;
                        if (member != null)
                            Assert.True(page.GetMember(member, All).Length > 0, $"{Path.GetFileName(file)}: {attribute.Name}=\"{attribute.Value}\" is not a member of {page.Name}");
                    }
                }
                // A page that defines MainPage_Tapped must attach it through the root element's
                // Tapped attribute.
                if (page.GetMethod("MainPage_Tapped", All) != null)
                    Assert.Equal("MainPage_Tapped", (string)root.Attribute("Tapped"));
            }
            Assert.Contains("Loaded=\"OBVALIA_List_CE_Loaded\"", File.ReadAllText(Path.Combine(SrcFolder(), "OBVALIA_List_CE.xaml")));
        }
    }
}
