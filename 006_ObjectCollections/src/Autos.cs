/*
 * Models auto-incrementing values such as batch or lot codes, organised into named groups.
 * AutoGroupCollection holds AutoGroups; each AutoGroup holds AutoBase items, which are either a
 * standalone AutoInc or an AutoLink bundling several AutoIncs that step together. An AutoInc keeps
 * no From/To values of its own: it reads and writes them through attached TextBox or ComboBox
 * controls. It steps a value either character by character with carry (digits, upper-case or
 * lower-case letters) or to the next entry of a string list. Group-level stepping sorts items by
 * Order and works like an odometer, with the highest-Order item moving first. IncrementOnSameCode
 * and AfterAdd consult Template state, and From changes are passed on through Item.SetValue.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
namespace ObjectCollections
{
	
	/// <summary>
	/// Top-level container of groups; Add keeps group names unique by looking each one up before
	/// creating it.
	/// </summary>
	public class AutoGroupCollection
	{ 
		/// <summary>
		/// Holds only AutoGroup objects; because the list is public, code that adds to it directly
		/// skips the name check in Add.
		/// </summary>
		public System.Collections.ArrayList list = new System.Collections.ArrayList();

		public AutoGroupCollection()
		{
		}

        /// <summary>
        /// The first auto that names a group creates it, and the group takes its increment source
        /// from that auto; AutoGroup.Add then overwrites the groupIncSrc of every later auto with
        /// the group's value.
        /// </summary>
        public void Add(AutoInc ai)
        {
            AutoGroup ag = Get(ai.group);
            if ( ag == null )
            {
                ag = new AutoGroup(ai.group);
                ag.IncrementSource = ai.groupIncSrc;
                list.Add(ag);
            }
            if (ag != null)
                ag.Add(ai);
        }

        public void Reset()
        {
            foreach (AutoGroup ag in list)
                ag.Reset();
        }

        /// <summary>
        /// Returns the largest group TotalCount, not the sum: groups counting 6 and 4 give 6. The
        /// running total starts at 0, so a group returning -1 never wins, and with no groups, or
        /// every group at -1, the result is 0.
        /// </summary>
        public int GetCount()
        {
            int total = 0;
            int tot;

            foreach (AutoGroup ag in list)
            {
                tot = ag.TotalCount();
                if (tot > total)
                    total = tot;
            }
            return total;
        }

        /// <summary>
        /// Looks only at top-level items of exactly type AutoInc, so a group whose autos all sit
        /// inside AutoLinks does not count.
        /// </summary>
        public bool HasGotAutos()
        {
            foreach (AutoGroup ag in list)
            {
                foreach (AutoBase ab in ag.abc.list)
                    if (ab.GetType() == typeof(AutoInc))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Linear, case-sensitive search; returns the first group with that name, or null.
        /// </summary>
        public AutoGroup Get(string name)
        {
            foreach (AutoGroup ag in list)
                if (ag.name == name)
                    return ag;
            return null;
        }

        public void SetAllTosToFrom()
        {
            foreach (AutoGroup ag in list)
            {
                ag.SetAllTosToFrom();
            }
        }

        /// <summary>
        /// Steps the To values of every group whose IncrementSource equals incSrc. The groups' own
        /// results are ignored and the method returns false.
        /// </summary>
        public bool IncTos(string incSrc)
        {
            foreach (AutoGroup ag in list)
            {
                if (ag.IncrementSource == incSrc)
                {
                    ag.IncTos();
                }
            }        
            return false;
        }

        /// <summary>
        /// Same filtering as IncTos, but advances From values in each matching group.
        /// </summary>
        public bool IncFrom(string incSrc)
        {
            foreach (AutoGroup ag in list)
            {
                if ( ag.IncrementSource == incSrc )
                    ag.IncFrom();
            }
            return false;
        }

        /// <summary>
        /// The first group that has an auto with this name wins, including autos held inside links.
        /// </summary>
        public AutoInc GetAutoInc(string name)
        {
            AutoInc ai;

            foreach (AutoGroup ag in list)
            {
                ai = ag.GetAutoInc(name);
                if (ai != null)
                    return ai;
            }
            return null;
        }

        /// <summary>
        /// True as soon as any group reports IncrementOnSameCode.
        /// </summary>
        public bool IncrementOnSameCode()
        {
            foreach (AutoGroup ag in list)
                if (ag.IncrementOnSameCode)
                    return true;
            return false;
        }


    }


    /// <summary>
    /// Named group of autos. Items in abc are stepped and displayed by their Order value, not by
    /// their position in the list.
    /// </summary>
    public class AutoGroup
    {
        /// <summary>
        /// Holds AutoInc and AutoLink objects; autos that belong to a link are held in that link's
        /// aic, not here.
        /// </summary>
        public AutoBaseCollection abc = new AutoBaseCollection();
        public string name = "";
        /// <summary>
        /// Default equals AutoInc.INC_ON_EACH_LABEL; AutoGroupCollection compares this value with
        /// the source passed to IncTos and IncFrom.
        /// </summary>
        private string incrementSource = "OnEachLabel";
        bool incrementOnSameCode = false;

        public AutoGroup(string name)
        {
            this.name = name;
        }

        [Browsable(false)]
        public string IncrementSource
        {
            get { return incrementSource; }
            // Pushes the new source down to every item, and into the autos inside each link,
            // because those are not in abc.list.
            set 
            { 
                incrementSource = value;
                foreach (AutoBase ab in abc.list)
                {
                    ab.groupIncSrc = value;
                    if (ab.GetType() == typeof(AutoLink))
                        foreach (AutoInc ai in ((AutoLink)ab).aic.list)
                            ai.groupIncSrc = value;
                }
            }
        }

        [Description("If a code is received which is the same as the last code, increment the bottom Auto only")]
        public bool IncrementOnSameCode
        {
            // Not stored in the group: the value comes from the current template's fields. It is
            // true if any field's auto belongs to this group and has groupIncOnSameCode set, and
            // false when there is no template.
            get 
            {
                if (Template.currentTemplate != null)
                {
                    foreach (field f in Template.currentTemplate.fields)
                    {
                        if (f.ai != null)
                            if (f.ai.group == name)
                                if (f.ai.groupIncOnSameCode)
                                    return true;
                    }
                }

                return false;
            }
            // Switching off always applies. Switching on is allowed only when the template has at
            // most one field auto in this group and that auto's AfterAdd is not doIncFromAndTo.
            // Otherwise a warning is shown and no auto changes.
            set 
            {
                bool ok = true;
                AutoInc ai = null;
                if (value == true)
                {
                    int count = 0;
                    if (Template.currentTemplate != null)
                    {
                        foreach (field f in Template.currentTemplate.fields)
                        {
                            if (f.ai != null)
                                if (f.ai.group == name)
                                {
                                    count++;
                                    ai = f.ai;
                                }
                        }
                    }
                    // Count 0 passes with nothing to update; count 1 checks AfterAdd; 2 or more is
                    // refused outright.
                    switch (count)
                    {
                        case 0:
                            break;
                        case 1:
                            if (ai != null)
                            {
                                if (ai.AfterAdd == "doIncFromAndTo")
                                {
                                    string s = "Cannot set IncrementOnSameCode if auto:" +
                                        ai.name + " AfterAdd is set to doIncFromAndTo.";

                                    MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    ok = false;
                                }
                            }
                            break;
                        default:
                            string s1 = "Cannot set IncrementOnSameCode if you have more than 1 Auto.";
                            MessageBox.Show(s1, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ok = false;
                            break;
                    }
                }
                if (ok)
                {
                    if (Template.currentTemplate != null)
                    {
                        foreach (field f in Template.currentTemplate.fields)
                        {
                            if (f.ai != null)
                                if (f.ai.group == name)
                                {
                                    f.ai.groupIncOnSameCode = value;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One more than the highest Order in the group, so an empty group gives 0 and orders 0 and
        /// 3 give 4. Unassigned items (-1) never raise the maximum.
        /// </summary>
        public int GetNextOrder()
        {
            int max = -1;
            foreach (AutoBase ab in abc.list)
                if (max < ab.Order) max = ab.Order;
            max++; 
            return max;
        }
        /// <summary>
        /// Product of the value counts of the top-level autos; for a link only its first auto is
        /// counted, since linked autos step together. Counts 3 and 4 give 12, and an empty group
        /// gives 1. A count of -1 or 0 is returned at once.
        /// </summary>
        public int TotalCount()
        {
            int total = 1;
            AutoInc ai;
            int count;

            foreach (AutoBase ab in abc.list)
            {
                ai = null;
                if (ab.GetType() == typeof(AutoInc))
                    ai = (AutoInc)ab;
                else
                {
                    if (ab.GetType() == typeof(AutoLink))
                    {
                        AutoLink al = (AutoLink)ab;
                        if (al.aic.list.Count > 0)
                            ai = (AutoInc)(al.aic.list[0]);
                    }
                }
                if (ai != null)
                {
                    count = ai.Count();
                    switch (count)
                    {
                        case -1:
                        case 0:
                            return count;
                        default:
                            total *= count;
                            break;
                    };
                }
            }
            return total;
        }

        /// <summary>
        /// Searches standalone autos first at each position, then the autos inside a link; returns
        /// null if none matches.
        /// </summary>
        public AutoInc GetAutoInc(string name)
        {
            AutoInc tmpAi;
            AutoLink tmpAl;

            foreach (AutoBase ab in abc.list)
            {
                if (ab.GetType() == typeof(AutoInc))
                {
                    tmpAi = (AutoInc)ab;
                    if (tmpAi.name == name)
                        return tmpAi;
                }
                else
                {
                    if (ab.GetType() == typeof(AutoLink))
                    {
                        tmpAl = (AutoLink)ab;
                        foreach (object o in tmpAl.aic.list)
                        {
                            tmpAi = (AutoInc)o;
                            if (tmpAi.name == name)
                                return tmpAi;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only AutoLink items are matched, so an AutoInc with the same name is skipped.
        /// </summary>
        public AutoLink GetLink(string name)
        {
            foreach (AutoBase ab in abc.list)
            {
                if (ab.GetType() == typeof(AutoLink))
                {
                    if (ab.name == name)
                        return (AutoLink)ab;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives each unassigned item (-1) the next free Order in list order. Each call to
        /// GetNextOrder sees the value just assigned, so orders 0, -1, -1 become 0, 1, 2.
        /// </summary>
        public void InitOrders()
        {
            foreach (AutoBase ab in abc.list)
            {
                if (ab.Order == -1)
                    ab.Order = GetNextOrder();
            }
        }

        /// <summary>
        /// The group's increment source overrides the auto's. An auto with a link name joins that
        /// link, which is created on first use and placed at the first member's Order; otherwise
        /// the auto goes straight into abc.
        /// </summary>
        public void Add(AutoInc ai)
        {
            ai.groupIncSrc = incrementSource;
            if (ai.link != "")
            {
                AutoLink al = GetLink(ai.link);
                if (al == null)
                {
                    al = new AutoLink(ai.link);
                    // Set before the auto joins aic, so the Order setter's push-down does not
                    // touch any member here; later members keep their own Order.
                    al.Order = ai.Order;
                    abc.list.Add(al);
                }
                al.aic.list.Add(ai);
            }
            else
                abc.list.Add(ai);
        }

        /// <summary>
        /// Collapses every auto's range, linked autos included, by copying From into To.
        /// </summary>
        public void SetAllTosToFrom()
        {
            AutoInc ai;
            AutoLink al;

            foreach (AutoBase ab in abc.list)
            {
                if (ab.GetType() == typeof(AutoInc))
                {
                    ai = (AutoInc)ab;
                    ai.To = ai.From;
                }
                else
                {
                    if (ab.GetType() == typeof(AutoLink))
                    {
                        al = (AutoLink)ab;
                        foreach (object o in al.aic.list)
                        {
                            ai = (AutoInc)o;
                            ai.To = ai.From;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps To values, starting at the highest Order. When an item steps without overflow, it
        /// returns true. When an item overflows, its To stays unchanged and the carry moves on to
        /// the next lower item. Returns false if every item overflowed or the group is empty.
        /// </summary>
        public bool IncTos()
        {
            AutoBaseCollection abc2 = GetGroupItems();
            // Reverses only the sorted copy; abc.list keeps its order because GetGroupItems builds
            // a new list.
            abc2.list.Reverse();

            AutoInc ai;
            AutoLink al;
            bool back;

            foreach (AutoBase ab in abc2.list)
            {
                if (ab.GetType() == typeof(AutoInc))
                {
                    ai = (AutoInc)ab;
                    if (!ai.IncTo())
                        return true;
                }
                else
                {
                    if (ab.GetType() == typeof(AutoLink))
                    {
                        al = (AutoLink)ab;
                        back = false;
                        // Every linked auto is stepped, but only the last one's result decides
                        // whether the carry goes on.
                        foreach (object o in al.aic.list)
                        {
                            ai = (AutoInc)o;
                            back = ai.IncTo();
                        }
                        if (!back)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Odometer step for From values. Starting at the highest Order, the first item whose From
        /// is not yet at its To is advanced, and every higher-Order item is reset. Example: A
        /// (order 0) runs 1..2 and B (order 1) runs 1..3; B goes 1, 2, 3, then A becomes 2 and B
        /// resets to 1. Returns false once every item has reached its To.
        /// </summary>
        public bool IncFrom()
        {
            AutoBaseCollection abc2 = GetGroupItems();
            abc2.list.Reverse();
            bool inced;
            AutoInc ai;
            AutoLink al;
            AutoInc ai2;
            AutoLink al2;

            foreach (AutoBase ab in abc2.list)
            {
                inced = false;
                if (ab.GetType() == typeof(AutoInc))
                {
                    ai = (AutoInc)ab;
                    if (ai.From != ai.To)
                    {
                        ai.IncFrom();
                        inced = true;
                    }
                }
                else
                {
                    if (ab.GetType() == typeof(AutoLink))
                    {
                        al = (AutoLink)ab;
                        // Each linked auto that has not reached its own To is advanced; one such
                        // advance is enough to count as a step.
                        foreach (object o in al.aic.list)
                        {
                            ai = (AutoInc)o;
                            if (ai.From != ai.To)
                            {
                                ai.IncFrom();
                                inced = true;
                            }
                        }
                    }
                }
                if (inced)
                {
                    // The items before ab in the reversed list are the higher-Order ones, already
                    // at their To, so they go back to their start values.
                    foreach (AutoBase ab2 in abc2.list)
                    {
                        // Reference comparison stops the reset at the item that just advanced.
                        if (ab2 == ab)
                        {
                            break;
                        }
                        if (ab2.GetType() == typeof(AutoInc))
                        {
                            ai2 = (AutoInc)ab2;
                            ai2.Reset();
                        }
                        else
                        {
                            if (ab2.GetType() == typeof(AutoLink))
                            {
                                al2 = (AutoLink)ab2;
                                foreach (object o2 in al2.aic.list)
                                {
                                    ai2 = (AutoInc)o2;
                                    ai2.Reset();
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Restores fromStart and toStart on every enabled auto, linked ones included.
        /// </summary>
        public void Reset()
        {
            AutoInc ai;
            AutoLink al;

            foreach (AutoBase ab in abc.list)
            {
                if (ab.GetType() == typeof(AutoInc))
                {
                    ai = (AutoInc)ab;
                    ai.Reset();
                }
                else
                {
                    if (ab.GetType() == typeof(AutoLink))
                    {
                        al = (AutoLink)ab;
                        foreach (object o in al.aic.list)
                        {
                            ai = (AutoInc)o;
                            ai.Reset();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes only Order values, not list positions; everything that steps or displays items
        /// sorts by Order. For an AutoLink, the Order setter also moves its member autos.
        /// </summary>
        public void Swap(AutoBase ab1, AutoBase ab2)
        {
            int temp = ab1.Order;
            ab1.Order = ab2.Order;
            ab2.Order = temp;
        }

        /// <summary>
        /// Selection sort by ascending Order into a new collection holding the same object
        /// references. The strict &lt; keeps the earlier list entry first when two items share an
        /// Order. The cost is quadratic in the group size.
        /// </summary>
        public AutoBaseCollection GetGroupItems()
        {
            AutoBaseCollection newAbc = new AutoBaseCollection();
            // Works on a copy so that Remove never alters abc.list.
            System.Collections.ArrayList al = new System.Collections.ArrayList(abc.list);
            while (al.Count > 0)
            {
                AutoBase ab = (AutoBase)al[0];
                foreach (AutoBase ab2 in al)
                {
                    if (ab2.Order < ab.Order)
                        ab = ab2;
                }
                newAbc.list.Add(ab);
                al.Remove(ab);
            }
            return newAbc;
        }

        /// <summary>
        /// Adds one tree node per item in ascending Order, named after the item and tagged with the
        /// object itself; a link gets one child node for each of its autos, in aic order.
        /// </summary>
        public void BuildGroupBranch(TreeNode tn)
        {
            System.Collections.ArrayList al = new System.Collections.ArrayList(abc.list);
            while (al.Count > 0)
            {
                AutoBase ab = (AutoBase)al[0];
                foreach (AutoBase ab2 in al)
                {
                    if (ab2.Order < ab.Order)
                        ab = ab2;
                }
                al.Remove(ab);
                TreeNode t2 = new TreeNode(ab.name);
                t2.Name = ab.name;
                t2.Tag = ab;
                tn.Nodes.Add(t2);

                if (ab.GetType() == typeof(AutoLink))
                {
                    AutoLink al2 = (AutoLink)ab;
                    foreach ( AutoInc ai in al2.aic.list)
                    {
                        TreeNode t3 = new TreeNode(ai.name);
                        t3.Name = ai.name;
                        t3.Tag = ai;
                        t2.Nodes.Add(t3);
                    }
                }
            }
        }

	}

    /// <summary>
    /// class AutoBaseCollection, used to hold a list of AutoBase objects. can be AutoInc's or AutoLink's
    /// </summary>
    public class AutoBaseCollection
    {
        public System.Collections.ArrayList list = new System.Collections.ArrayList();

        public AutoBaseCollection()
        {
        }
    }

	/// <summary>
	/// class AutoBase - sits above AutoInc and AutoLink and is used to keep them
	/// in the right order in the group
	/// </summary>
    public class AutoBase
    {
        /// <summary>
        /// -1 means no position has been assigned yet; AutoGroup.InitOrders replaces it.
        /// </summary>
        protected int order = -1;
        public string name = "";
        /// <summary>
        /// Overwritten by AutoGroup.Add and by the AutoGroup.IncrementSource setter.
        /// </summary>
        public string groupIncSrc = "OnEachLabel";
        /// <summary>
        /// When false, AutoInc stepping, resets and checks do nothing, and Count returns 1 so the
        /// auto does not change group products.
        /// </summary>
        public bool use = true;

        public AutoBase()
		{
		}

        /// <summary>
        /// Virtual so that AutoLink can pass a new Order on to its members.
        /// </summary>
        public virtual int Order
        {
            get { return order; }
            set { order = value; }
        }
    }

    /// <summary>
    /// Ordered autos in which an earlier entry is the parent of the next one, so a carry moves
    /// toward index 0.
    /// </summary>
    public class AutoIncCollection
    {
        public System.Collections.ArrayList list = new System.Collections.ArrayList();

        public AutoIncCollection()
        {
        }

        /// <summary>
        /// In list mode the To setter ignores values missing from the combo's items, so an empty
        /// string may leave the selection as it was.
        /// </summary>
        public void ClearAllTos()
        {
            foreach (AutoInc ai in list)
            {
                ai.To = "";
            }
        }

        public AutoInc Get(string name)
        {
            foreach (AutoInc ai in list)
                if (ai.name == name)
                    return ai;
            return null;
        }

        /// <summary>
        /// Multiplies counts from the last auto to the first: counts 2 and 5 give 10. An empty list
        /// gives 0, unlike AutoGroup.TotalCount. A -1 is returned at once, while a 0 keeps the
        /// total at 0 as the loop runs on.
        /// </summary>
        public int TotalCount()
        {
            int total = 0;
            if (list.Count > 0)
            {
                total = 1;
                for (int count = list.Count - 1; count >= 0; count--)
                {
                    AutoInc ai = (AutoInc)list[count];
                    int c = ai.Count();
                    switch (c)
                    {
                        case -1:
                            return -1;
                        case 0:
                            total = 0;
                            break;
                        default:
                            total *= c;
                            break;
                    };
                }
            }
            return total;
        }

        public void ResetAuto()
        {
            foreach (AutoInc ai in list)
            {
                ai.ResetFromAndTo();
            }
        }

        /// <summary>
        /// Recursive carry. An auto not yet at its To advances. One at its To asks its parent to
        /// advance, and if that works it resets itself with ResetFromAndTo, which sets To to
        /// fromStart as well. Returns false when the carry runs out at the first auto.
        /// </summary>
        private bool IncTotalAuto(AutoInc ai)
        {
            if (ai.From != ai.To)
            {
                ai.IncFrom();
                return true;
            }
            else
            {
                AutoInc parent = GetParent(ai);
                if (parent != null)
                {
                    if (IncTotalAuto(parent))
                    {
                        ai.ResetFromAndTo();
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Stepping always starts from the last auto, the innermost child.
        /// </summary>
        public bool IncAutos()
        {
            if (list.Count > 0)
            {
                AutoInc ai = (AutoInc)list[list.Count - 1];
                return IncTotalAuto(ai);
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the previous entry; the first auto, or one not in the list (IndexOf gives -1),
        /// has no parent.
        /// </summary>
        public AutoInc GetParent(AutoInc ai)
        {
            int index = list.IndexOf(ai);
            if (index > 0)
                return (AutoInc)list[index - 1];
            else
                return null;
        }

        /// <summary>
        /// Returns the next entry, or null for the last one.
        /// </summary>
        public AutoInc GetChild(AutoInc ai)
        {
            int index = list.IndexOf(ai);
            if (index < list.Count - 1)
                return (AutoInc)list[index + 1];
            else
                return null;
        }
	}

    /// <summary>
    /// class AutoLink - used to link together a number of AutoInc's. works the same way as a
    /// AutoInc in that you can drag it up/down in the group to alter its increment order in the
    /// group.
    /// </summary>
    public class AutoLink : AutoBase
    {
        /// <summary>
        /// Members step together; their order in aic sets which member comes first in tree views
        /// and counts.
        /// </summary>
        public AutoIncCollection aic = new AutoIncCollection();

        public AutoLink(string name)
        {
            this.name = name;
        }

        [Browsable(false)]
        public override int Order
        {
            get { return order; }
            // Every member gets the link's Order, so the whole link moves as one item in the
            // group.
            set { 
                order = value;
                foreach ( AutoInc ai in aic.list )
                    ai.Order = value;
            }
        }
    }

    /// <summary>
    /// Gives the property grid a fixed drop-down of the four AfterAdd values; since the list is
    /// exclusive, other text cannot be typed in.
    /// </summary>
    internal class OnAddTypeConverter : StringConverter {

        // This method returns whether the type converter supports standard values
        public override bool GetStandardValuesSupported( ITypeDescriptorContext context) {
            return true;
        }

        // This method returns whether the list of standard values is an exclusive list.
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
            return true;
        }

        /// <summary>
        /// Built once and shared; GetStandardValues wraps it in a new collection on each call.
        /// </summary>
        private static TypeConverter.StandardValuesCollection defaultVal =
            new TypeConverter.StandardValuesCollection( new string[] { AutoInc.ON_ADD_NOTHING,
                AutoInc.ON_ADD_RESET_FROM, AutoInc.ON_ADD_RESET_FROM_AND_TO, AutoInc.ON_ADD_INC_FROM_AND_TO });

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
            return new TypeConverter.StandardValuesCollection(defaultVal);
        }
    }

    /// <summary>
    /// Offers the two IncrementType values as an exclusive drop-down.
    /// </summary>
    internal class IncrementTypeTypeConverter : StringConverter
    {

        // This method returns whether the type converter supports standard values
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // This method returns whether the list of standard values is an exclusive list.
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        private static TypeConverter.StandardValuesCollection defaultVal =
            new TypeConverter.StandardValuesCollection(new string[] { AutoInc.INC_FROM_TO,
                AutoInc.INC_THROUGH_LIST});

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(defaultVal);
        }
    }

	/// <summary>
	/// class AutoInc - the increment class. responsible for auto incrementing values as
    /// happens with   batch/lot codes.
	/// </summary>
    public class AutoInc : AutoBase
	{
        /// <summary>
        /// The INC_ON_* values name increment sources matched against AutoGroup.IncrementSource;
        /// INC_FROM_TO and INC_THROUGH_LIST are the IncrementType modes.
        /// </summary>
        public const string INC_ON_EACH_LABEL = "OnEachLabel";
        public const string INC_ON_ADD_BUTTON = "OnAddButton";
        public const string INC_ON_PRINT_BUTTON = "OnPrintButton";
        public const string INC_FROM_TO = "IncFromTo";
        public const string INC_THROUGH_LIST = "ThroughList";

        /// <summary>
        /// Values offered for AfterAdd; AutoGroup.IncrementOnSameCode and the AfterAdd setter
        /// refuse doIncFromAndTo together with increment-on-same-code.
        /// </summary>
        public const string ON_ADD_NOTHING = "doNothing";
        public const string ON_ADD_RESET_FROM = "doResetFrom";
        public const string ON_ADD_RESET_FROM_AND_TO = "doResetFromAndTo";
        public const string ON_ADD_INC_FROM_AND_TO = "doIncFromAndTo";

        /// <summary>
        /// Character classes returned by GetType(char); carries happen only within the first three.
        /// </summary>
        public const int AI_CHAR_UPPER = 1;
        public const int AI_CHAR_LOWER = 2;
        public const int AI_NUMBER = 3;
        public const int AI_UNKNOWN = 4;

        /// <summary>
        /// Selects the stepping mode used by Inc, Dec, Check and the From/To accessors.
        /// </summary>
        private string type = AutoInc.INC_FROM_TO;
        /// <summary>
        /// Values for ThroughList mode; null until IncList is set or loaded from XML.
        /// </summary>
        private string[] data;
        private string afterAdd = AutoInc.ON_ADD_NOTHING;

        /// <summary>
        /// Group and link names used by AutoGroupCollection.Add and AutoGroup.Add; an empty link
        /// means the auto stands alone.
        /// </summary>
        public string group = "Normal";
        public string link = "";
        /// <summary>
        /// From and To exist only in these controls: text boxes in FromTo mode, combo boxes in list
        /// mode. With no control attached, reads give an empty string and writes are lost.
        /// </summary>
        public TextBox txtFrom = null;
        public TextBox txtTo = null;
        public ComboBox cbFrom = null;
        public ComboBox cbTo = null;
        public Button btnFrom = null;
        public Button btnTo = null;

        /// <summary>
        /// Start values restored by Reset and ResetFrom.
        /// </summary>
        public string fromStart = "";
        public string toStart = "";
        /// <summary>
        /// Longest length a FromTo value may grow to when its leftmost character carries; at 0 or
        /// at the current length, a carry past the leftmost character is an overflow.
        /// </summary>
        public int length = 0;
        /// <summary>
        /// Stored per auto and saved to XML; AutoGroup.IncrementOnSameCode reads and writes it for
        /// every auto of the group.
        /// </summary>
        public bool groupIncOnSameCode = false;

        public AutoInc()
        {

        }

        [Browsable(false)]
        public string To
        {
            // Text box text in FromTo mode, the selected combo item otherwise; empty when there is
            // no control or no selection.
            get 
            {
                if (IncrementType == AutoInc.INC_FROM_TO)
                {
                    if (txtTo != null)
                        return txtTo.Text;
                }
                else
                {
                    if ((cbTo != null) && (cbTo.SelectedItem!=null))
                        return cbTo.SelectedItem.ToString();
                }
                return "";
            }
            // In list mode only values already in the combo's items are accepted; anything else
            // leaves the selection unchanged.
            set
            {
				if (IncrementType == AutoInc.INC_FROM_TO)
				{
					if (txtTo != null)
                        txtTo.Text = value;
                }
                else
                {
                    if ((cbTo != null)&&(value!=null)&&cbTo.Items.Contains(value.ToString()))
                        cbTo.SelectedItem = value.ToString();
                }
            }
        }

        /// <summary>
        /// Same control rules as To, applied to the From controls.
        /// </summary>
        [Browsable(false)]
        public string From
        {
            get 
            {
                if (IncrementType == AutoInc.INC_FROM_TO)
                {
                    if (txtFrom != null)
                        return txtFrom.Text;
                }
                else
                {
                    if ((cbFrom != null) && (cbFrom.SelectedItem != null))
                        return cbFrom.SelectedItem.ToString();
                }
                return "";
            }
            set
            {
				if (IncrementType == AutoInc.INC_FROM_TO)
				{
					if (txtFrom != null)
                        txtFrom.Text = value;
                }
                else
                {
                    if ((cbFrom != null) && (value != null) && cbFrom.Items.Contains(value.ToString()))
                        cbFrom.SelectedItem = value.ToString();
                }
            }
        }

        /// <summary>
        /// Restores both ends of the range; From is also passed to Item.SetValue through ResetFrom.
        /// </summary>
        public void Reset()
        {
            if (use)
            {
                ResetFrom();
                To = toStart;
            }
        }

        /// <summary>
        /// Passes the value read back from the control, not fromStart itself, so in list mode a
        /// fromStart missing from the combo's items passes on the old selection.
        /// </summary>
        public void ResetFrom()
        {
            if (use)
            {
                From = fromStart;
                Item.SetValue(name, From);
            }
        }

        /// <summary>
        /// Collapses the range to the start value and records it as toStart, so a later Reset keeps
        /// To equal to From.
        /// </summary>
        public void ResetFromAndTo()
        {
            if (use)
            {
                ResetFrom();
                To = From;
                toStart = To;
            }
        }

        /// <summary>
        /// Counts the values from From to To inclusive by stepping a copy with Inc: From "08" to
        /// "11" passes 08, 09, 10, 11 and gives 4. Returns -1 if Inc overflows before reaching To,
        /// for example when To lies before From.
        /// </summary>
        public int Count()
        {
            if (!use)
                return 1;
            string tempFrom = From;
            string tempTo = To;
            int count = 1;
            while (tempFrom != tempTo)
            {
                if (Inc(ref tempFrom))
                {
                    return -1;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// ASCII only: accented letters and other characters fall into AI_UNKNOWN.
        /// </summary>
        public int GetType(char c)
        {
            if ((c >= '0') && (c <= '9'))
                return AI_NUMBER;
            if ((c >= 'A') && (c <= 'Z'))
                return AI_CHAR_UPPER;
            if ((c >= 'a') && (c <= 'z'))
                return AI_CHAR_LOWER;
            return AI_UNKNOWN;
        }

        /// <summary>
        /// In FromTo mode, true when both strings start with the same character class; both must be
        /// non-empty, or indexing [0] throws. List mode always passes, and a disabled auto or an
        /// unknown mode fails.
        /// </summary>
        public bool Check(string from, string to)
        {
            if (!use)
                return false;
            switch (type)
            {
                case INC_FROM_TO:
                    if (GetType(from[0]) == GetType(to[0]))
                        return true;
                    break;

                case INC_THROUGH_LIST:
                    return true;
            }
            return false;
        }

        public void SetFromBackColor(Color col)
        {
            if (txtFrom != null)
                txtFrom.BackColor = col;
            if (cbFrom != null)
                cbFrom.BackColor = col;
        }

        public void SetToBackColor(Color col)
        {
            if (txtTo != null)
                txtTo.BackColor = col;
            if (cbTo != null)
                cbTo.BackColor = col;
        }

        /// <summary>
        /// Returns true on overflow, leaving From unchanged and marked LightSalmon. On success it
        /// stores the new From, passes it to Item.SetValue and marks it LightYellow.
        /// </summary>
        public bool IncFrom()
        {
            if (!use)
                return false;
            string tempFrom = From;
            bool back = Inc(ref tempFrom);
            if (back )
                SetFromBackColor(Color.LightSalmon);
            else
            {
                From = tempFrom;
                Item.SetValue(name, From);
                SetFromBackColor(Color.LightYellow);
            }
            return back;
        }

        /// <summary>
        /// Same as IncFrom for To, without the Item.SetValue call.
        /// </summary>
        public bool IncTo()
        {
            if (!use)
                return false;

            string tempTo = To;
            bool back = Inc(ref tempTo);
            if (back)
                SetToBackColor(Color.LightSalmon);
            else
            {
                To = tempTo;
                SetToBackColor(Color.LightYellow);
            }
            return back;
        }

        /// <summary>
        /// Steps To back only while it is ahead of From, so the range never shrinks below one
        /// value; returns Dec's overflow flag.
        /// </summary>
        public bool DecTo()
        {
            if (!use)
                return false;

            SetToBackColor(Color.LightYellow);
            if (From != To)
            {
                string tempTo = To;
                bool back = Dec(ref tempTo);
                To = tempTo;
                return back;
            }
            return false;
        }

        /// <summary>
        /// Advances s to the next value and returns true on overflow, in which case s must not be
        /// used.
        /// </summary>
        public bool Inc(ref string s)
        {
            if (!use)
                return false;

            bool back = false;
            switch (type)
            {
                case AutoInc.INC_FROM_TO:
                    // FromTo mode works like an odometer on the characters: the rightmost
                    // character steps, and a wrap carries to the left until some character steps
                    // without wrapping.
                    bool dobigInc = false;
                    char[] record = s.ToCharArray();
                    int index = record.Length - 1;
                    while (index >= 0)
                    {
                        // A character outside 0-9, A-Z and a-z moves to the next character code
                        // and never wraps, so the carry stops there.
                        if (!inc(ref record[index]))
                            break;
                        if (index == 0)
                        {
                            dobigInc = true;
                        }
                        index--;
                    }
                    s = "";
                    // When the leftmost character wrapped, the value may grow by one character.
                    // Example: "Z9" with length 3 wraps to "A0" and gains a leading "A", giving
                    // "AA0"; with length 2 it overflows. An empty s always overflows.
                    if (dobigInc || (record.Length == 0))
                    {
                        if ((record.Length > 0) && (record.Length < length))
                        {
                            // The new leading character matches the class of the wrapped leftmost
                            // character: 'A', 'a' or '1'.
                            switch (GetType(record[0]))
                            {
                                case AI_CHAR_UPPER:
                                    s = s + "A";
                                    break;
                                case AI_CHAR_LOWER:
                                    s = s + "a";
                                    break;
                                case AI_NUMBER:
                                    s = s + "1";
                                    break;
                                default:
                                    back = true;
                                    break;
                            }
                        }
                        else
                        {
                            back = true;
                        }
                    }
                    for (index = 0; index < record.Length; index++)
                        s = s + record[index].ToString();
                    break;

                // List mode moves to the entry after the first one equal to s. A value not in the
                // list, or the last entry, overflows and leaves s unchanged: with data X, Y, Z,
                // "Y" becomes "Z" and "Z" fails.
                case INC_THROUGH_LIST:
                    back = true;

                    // data is null until IncList is set or loaded from XML. A null or empty list
                    // always fails.
                    if ((data != null) && (data.Length > 0))
                    {
                        int i = 0;
                        while ((i < data.Length) && (data[i] != s))
                            i++;
                        i++;
                        if (i < data.Length)
                        {
                            s = data[i];
                            back = false;
                        }
                    }
                    break;
            }         
            return back;
        }

        /// <summary>
        /// Steps one character within its class and returns true on wrap: '9' becomes '0', 'Z'
        /// becomes 'A' and 'z' becomes 'a'.
        /// </summary>
        public bool inc(ref char c)
		{
            if (!use)
                return false;

			// This local hides the field type; here it holds a character class, not the increment
			// mode.
			int type = GetType(c);
			c = (char)(c+1);
			bool back = false;
			switch ( type )
			{
                case AI_CHAR_UPPER:
					if ( c == '[' )
					{
						c = 'A';
						back = true;
					}
					break;
                case AI_CHAR_LOWER:
					if ( c == '{' )
					{
						c = 'a';
						back = true;
					}
					break;
                case AI_NUMBER:
					if ( c == ':' )
					{
                        c = '0';
						back = true;
					}
					break;
			}
			return back;
		}

        /// <summary>
        /// Steps s back to the previous value. In FromTo mode the rightmost character goes down,
        /// and a wrap borrows from the left.
        /// </summary>
        public bool Dec(ref string s)
        {
            if (!use)
                return false;

            bool back = false;
            int index;
            switch (type)
            {
                case AutoInc.INC_FROM_TO:
                    bool toBack = false;
                    char[] record = s.ToCharArray();
                    index = record.Length - 1;
                    while (index >= 0)
                    {
                        if (!dec(ref record[index]))
                        {
                            // A leading digit that drops to '0' is removed, so "10" becomes "09"
                            // and then "9".
                            if ((index == 0) && (GetType(record[0]) == AI_NUMBER) && (record[0] == '0'))
                                toBack = true;
                            break;
                        }
                        // When the leftmost character wraps, the value loses it, so "A0" becomes
                        // "Z9" and then "9".
                        if (index == 0)
                            toBack = true;
                        index--;
                    }
                    s = "";
                    for (index = 0; index < record.Length; index++)
                        s = s + record[index].ToString();
                    if (toBack)
                    {
                        if (s.Length > 0)
                            s = s.Substring(1);
                        else
                            back = true;
                    }
                    break;

                // List mode moves to the entry before the first one equal to s; the first entry
                // cannot step back.
                case INC_THROUGH_LIST:
                    back = true;

                    if (data.Length > 0)
                    {
                        int i = 0;
                        while ((i < data.Length) && (data[i] != s))
                            i++;
                        i--;
                        if ((i >= 0) && (i < data.Length))
                        {
                            s = data[i];
                            back = false;
                        }
                    }
                    break;
            }         
            return back;
        }


        /// <summary>
        /// Steps one character down within its class and returns true on wrap: '0' becomes '9', 'A'
        /// becomes 'Z' and 'a' becomes 'z'.
        /// </summary>
        public bool dec(ref char c)
        {
            if (!use)
                return false;

            int type = GetType(c);
			c = (char)(c-1);
			bool back = false;
			switch ( type )
			{
				case AI_CHAR_UPPER:
					if ( c == '@' )
					{
						c = 'Z';
						back = true;
					}
					break;
				case AI_CHAR_LOWER:
					if ( c == '`' )
					{
						c = 'z';
						back = true;
					}
					break;
				case AI_NUMBER:
					if ( c == '/' )
					{
						c = '9';
						back = true;
					}
					break;
			}
			return back;
		}

        /// <summary>
        /// Overridden only to hide Order from the property grid; the value is stored in AutoBase.
        /// </summary>
        [Browsable(false)]
        public override int Order
        {
            get { return base.Order; }
            set { base.Order = value; }
        }

        /// <summary>
        /// The setter takes any string; the type converter limits grid editing to IncFromTo and
        /// ThroughList.
        /// </summary>
        [TypeConverter(typeof(IncrementTypeTypeConverter))]
        [Description("Determines whether this Auto uses the From - To or the IncList as increment values.")]
        public string IncrementType
        {
            get { return type; }
            set { type = value; }
        }

        [Description("If IncList is selected as the IncrementType then this is the list of values the Auto will increment through.")]
        public string[] IncList
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Refuses doIncFromAndTo while groupIncOnSameCode is set, showing a warning and keeping
        /// the old value. The check is skipped while Template.loading is true.
        /// </summary>
        [Description("Bahaviour of this Auto after the Add button clicked")]
        [TypeConverter(typeof(OnAddTypeConverter))]
        public string AfterAdd
        {
            get { return afterAdd; }
            set { 
                // if we setting to do increment and the IncrementOnSameCode is true then 
                // ignore the actual value
                if((!Template.loading)&&(value==AutoInc.ON_ADD_INC_FROM_AND_TO)&&(groupIncOnSameCode))
                {
                        string s = "Cannot set to Increment as IncrementOnSameCode is true for these Autos.";
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                    afterAdd = value; 
            }
        }

        /// <summary>
        /// Appends one child element per setting to itemNode; autoData is always written, empty
        /// when data is null. FromXML reads these element names back.
        /// </summary>
        public void ToXML( ref XmlDocument xd , ref XmlNode itemNode)
        {
            XmlNode xn = xd.CreateNode(XmlNodeType.Element, "name", "");
            xn.InnerText = name;
            itemNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "groupIncOnSameCode", "");
            xn.InnerText = groupIncOnSameCode.ToString();
            itemNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "group", "");
            xn.InnerText = group;
            itemNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "groupIncSrc", "");
            xn.InnerText = groupIncSrc;
            itemNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "type", "");
            xn.InnerText = type;
            itemNode.AppendChild(xn);

            XmlNode xn2 = xd.CreateNode(XmlNodeType.Element, "autoData", "");
            itemNode.AppendChild(xn2);
            if (data != null)
            {
                foreach (string s in data)
                {
                    xn = xd.CreateNode(XmlNodeType.Element, "data", "");
                    xn.InnerText = s;
                    xn2.AppendChild(xn);
                }
            }
            xn = xd.CreateNode(XmlNodeType.Element, "link", "");
            xn.InnerText = link;
            itemNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "order", "");
            xn.InnerText = Order.ToString();
            itemNode.AppendChild(xn);

            xn = xd.CreateNode(XmlNodeType.Element, "afterAdd", "");
            xn.InnerText = afterAdd;
            itemNode.AppendChild(xn);
        }

        /// <summary>
        /// Reads child elements by name in any order and ignores unknown ones. Missing elements and
        /// values that fail to parse leave the current values in place.
        /// </summary>
        public void FromXML(XmlNode itemNode)
        {
            foreach ( XmlNode xn in itemNode.ChildNodes )
            {
                switch (xn.Name)
                {
                    case "name":
                        name = xn.InnerText;
                        break;
                    case "groupIncOnSameCode":
                        try
                        {
                            groupIncOnSameCode = bool.Parse(xn.InnerText);
                        }
                        catch
                        {
                        }
                        break;
                    case "group":
                        group = xn.InnerText;
                        break;
                    case "groupIncSrc":
                        groupIncSrc = xn.InnerText;
                        break;
                    case "type":
                        type = xn.InnerText;
                        break;
                    case "autoData":
                        // The array is sized to all child nodes of autoData, so child elements
                        // other than data leave null slots at the end.
                        data = new string[xn.ChildNodes.Count];
                        int count = 0;
                        if (xn.ChildNodes.Count > 0)
                        {
                        foreach (XmlNode xn2 in xn.ChildNodes)
                            {
                                switch (xn2.Name)
                                {
                                    case "data":
                                        if (count<data.Length)
                                        {
                                            data[count] = xn2.InnerText;
                                            count++;
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case "link":
                        link = xn.InnerText;
                        break;
                    case "order":
                        try
                        {
                            // Set through the property rather than the field, so any Order
                            // override applies.
                            Order = int.Parse(xn.InnerText);
                        }
                        catch
                        {
                        }
                        break;
                    case "afterAdd":
                        // Assigned to the field directly, bypassing the AfterAdd setter's check.
                        afterAdd = xn.InnerText;
                        break;
                }
            }
        }
	}
}
