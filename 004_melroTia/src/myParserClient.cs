/*
 * A myClient subclass that draws a parser's input fields for a function into a host control. Each
 * parser item that the function does not already list gets a labelled text box or drop-down, and
 * its shown value is pushed into Item. The constructor that takes a function looks up the
 * function's default parser and draws it read-only straight away. CheckSystemItems fills standard
 * system fields in a record wherever they are still empty.
 */
using System;
using System.Windows.Forms;

using Common;
using ObjectCollections;
using System.Collections;

namespace melroTia
{
    public class myParserClient : myClient
    {
        /// <summary>
        /// Result codes for the Update overloads.
        /// </summary>
        public const int UPDATE_OK = 1;
        public const int UPDATE_NO_PARSER = 2;

        public Function function = null;
        public Parser parser = null;
        /// <summary>
        /// Code used by the Update overload that takes no code argument.
        /// </summary>
        private string lastCode = "";

        /// <summary>
        /// A null control leaves client unchanged.
        /// </summary>
        public myParserClient(Control _client)
        {
            if (_client != null)
                client = _client;
        }

        /// <summary>
        /// An empty defaultParser, or a null function or control, leaves parser null and nothing is
        /// drawn.
        /// </summary>
        public myParserClient(Control _client, Function _function)
        {
            if (_client != null)
            {
                client = _client;
                function = _function;
                if (function != null)
                {
                    if (function.defaultParser != "")
                    {
                        parser = (Parser)Parser.list.FromName(function.defaultParser);
                        Redraw(true);
                    }
                }
            }
        }

        public void SetTitle(string title)
        {
            client.Text = title;
        }

        /// <summary>
        /// Clears the panel and restarts layout at (5,5). It returns with an empty panel if either
        /// function or parser is null.
        /// </summary>
        public void Redraw(bool readOnly)
        {
            Clear();
            x = 5;
            y = 5;

            if (function == null) return;
            if (parser == null)
                return;

            itemVal it = new itemVal();
            parser.GetAllItems(ref it);
            for (int i = 0; i < it.Count(); i++)
            {
                // GetItem(i) gives the item name and GetVal(i) its value. Names not found in
                // Item.list are skipped.
                Item item = (Item)Item.list.FromName(it.GetItem(i));
                if (item != null)
                {
                    // Items that already appear in function.Items get no row here.
                    if (!function.Items.NameExists(item.Name))
                    {
                        this.x = 5;
                        y += 3;
                        AddLabel(item.Name, 120);
                        y -= 3;

                        this.x = 120 + 10;
                        string sName = it.GetVal(i);
                        switch (item.ControlType)
                        {
                            case "EditBox":
                                AddTextBox(item.Name, readOnly, 140);
                                SetTextBoxText(item.Name, sName);
                                Item.SetValue(item.Name, sName);
                                break;

                            case "DropDown":
                                // A read-only drop-down shows its value in a text box instead of a
                                // combo box.
                                if (readOnly)
                                {
                                    AddTextBox(item.Name, readOnly, 140);
                                    SetTextBoxText(item.Name, sName);
                                }
                                else
                                {
                                    AddComboBox(item.Name, item.Data, sName, 140);
                                }
                                Item.SetValue(item.Name, sName);
                                break;
                        }

                        // next line
                        this.y += 30;
                        // The host grows by one row height per drawn item; for example, four rows
                        // add 120 pixels.
                        client.Height += 30;
                    }
                }
            }
        }

        public ArrayList GetIterators()
        {
            ArrayList list = new ArrayList();
            return list;
        }

        public int GetNumberOfIterations()
        {
            int t = 0;
            return t;
        }

        public bool CheckFromToItems()
        {
            return true;
        }
        
        public void RedrawFromTo(bool readOnly)
        {
        }

        /// <summary>
        /// Both shorter overloads pass fromTo as false; the record-only overload also reuses
        /// lastCode.
        /// </summary>
        public int Update(string code, ref itemVal record, bool checkParser, bool readOnly, myFunctionClient myfunction)
        {
            return Update(code, ref record, checkParser, readOnly, myfunction, false);
        }

        public int Update(ref itemVal record, bool checkParser, bool readOnly, myFunctionClient myfunction)
        {
            return Update(lastCode, ref record, checkParser, readOnly, myfunction);
        }

        public int Update(string code, ref itemVal record, bool checkParser, bool readOnly, myFunctionClient myfunction, bool fromTo)
        {
            int i = UPDATE_OK;
            return i;
        }

        public void SetParser(Parser p)
        {
            parser = p;
        }

        /// <summary>
        /// Resolves the item ID to its name and adds val only when the record's value for that name
        /// is an empty string, so existing values are kept.
        /// </summary>
        public void CheckSystemItem(ref itemVal record, int itemID, string val)
        {
            string name = Item.list.GetName(itemID);
            if (record.GetVal(name) == "")
                record.Add(name, val);
        }

        /// <summary>
        /// Fills IDs 2, 3, 4, 6 and 10 with -1, the monitor name, the function name, the logged-in
        /// username and the sub-account name. function must be non-null here.
        /// </summary>
        public void CheckSystemItems(ref itemVal record)
        {
            CheckSystemItem(ref record, 2, "-1");
            CheckSystemItem(ref record, 3, Moniter.thisMoniter.Name);
            CheckSystemItem(ref record, 4, function.Name);
            CheckSystemItem(ref record, 6, Moniter.thisMoniter.loggedInUsername);
            CheckSystemItem(ref record, 10, Account.thisSubAccount.Name);
        }
    }
}
