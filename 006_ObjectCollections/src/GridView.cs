/*
 * Records a DataGridView's column layout and its filters, and persists both as XML. Update copies
 * the live columns into list. ToXML writes a GridView element holding the base fields, one
 * GridViewColumn element per column and the filter data. FromXML reads those children back,
 * creating each filter through Filter.CreateFilter from its filterType.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace ObjectCollections
{
    public class GridView : myObjectBase
    {
        public GridViewColumnCollection list = new GridViewColumnCollection();

        public Filter filter = new Filter();

        public GridView() { }

        public void Update(DataGridView dgv)
        {
            // The list is rebuilt from scratch, so columns removed from the grid do not linger.
            list.Clear();
            GridViewColumn gc;
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                gc = new GridViewColumn();
                list.Add(gc);
                // DisplayIndex is the visual position, which can differ from the column's place in
                // dgv.Columns once columns are reordered.
                gc.index = col.DisplayIndex;
                gc.Name = col.Name;
                gc.width = col.Width;
            }
        }

        public void ToXML(ref XmlDocument xd, ref XmlNode parentNode)
        {
            XmlNode gridView = xd.CreateNode(XmlNodeType.Element, "GridView", "");
            parentNode.AppendChild(gridView);
            base.ToXML(ref xd, ref gridView);

            // then each column
            foreach (GridViewColumn col in list)
            {
                col.ToXML(ref xd,ref gridView);
                parentNode.AppendChild(gridView);
            }
            filter.Save(ref xd, ref gridView);
        }

        public override void FromXML(XmlNode parentNode)
        {
            base.FromXML(parentNode);
            GridViewColumn gvc;

            String filterType;
            
            // Columns are appended to whatever list already holds; it is not cleared here.
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                switch (node.Name)
                { 
                    case "GridViewColumn" :
                        gvc = new GridViewColumn();
                        gvc.FromXML(node);
                        list.Add(gvc);
                        break;
                    case "filter" :
                            filterType = "";
                            // Only the first filterType child counts; the loop stops there.
                            foreach (XmlNode filterNode in node.ChildNodes)
                            {
                                if (filterNode.Name == "filterType")
                                {
                                    filterType = filterNode.InnerText;
                                    break;
                                }
                            }
                            // A filter element with no filterType, or with one the factory does
                            // not know, is skipped.
                            if (filterType != "")
                            {
                                Filter f = Filter.CreateFilter(filterType);
                                if (f != null)
                                {
                                    // The new filter is added to filter.filters before it loads
                                    // its settings from the whole filter element.
                                    filter.filters.Add(f);
                                    f.Load(node);
                                }
                            }
                            break;                    
                }
            }
        }
    }
}
