/*
 * Forwards print records from a shared grid to a slide laserwriter device.
 * SendRecordsToLaserWriter takes record timestamps, skips those already in laserQue, and reads
 * each row and record from the grid while holding printLock. SendRecord turns a record into an
 * LWTemplate using its template, hopper, outlet and text fields, then hands it to Laser.AddRecord.
 * print and printLock must be assigned before any send, and StopLaserPrinting clears the queue so
 * the same timestamps can be sent again.
 */
using System;
using System.Linq;

using System.Collections;
using System.Data;
using laser;
using Common;

namespace ObjectCollections
{
    class LaserWriter
    {
        /// <summary>
        /// Holds the DateTime keys already handled; they stay until StopLaserPrinting.
        /// </summary>
        public static ArrayList laserQue = new ArrayList();// keep track of records sent to laserwriter
        public static myDataGrid print = null;// so we can get print records to send to laserwriter
        public static object printLock = null;
        public static DeviceSlideLaserwriter GetDevice()
        {
            // Returns the first device whose Type is "SlideLaserwriter", or null if none matches.
            foreach (Device dev in Moniter.thisMoniter.devices)
            {
                if (dev.Type == "SlideLaserwriter")
                    return (DeviceSlideLaserwriter)dev;
            }
            return null;
        }
        private static void SendRecord(itemVal record)
        {
            LWTemplate lw = new LWTemplate();
            laser.LWField fld = null;
            
            DeviceSlideLaserwriter dev = GetDevice();
            // Nothing is sent when the device, the record or its named template is missing.
            if (dev == null) return;

            if (record == null) return;
            lw.Name = record.GetVal("Template");
            Template tmpl = (Template)ObjectCollections.Template.list.FromName(lw.Name);
            if (tmpl == null) return;
            
            string strHopper = record.GetVal("Hopper");
            Hopper hop = (Hopper)dev.Hoppers.FromName(strHopper);
            // The named hopper expands to the indexes of all hoppers sharing its color. An unknown
            // name keeps the template's default hopper, and the same applies to outlets below.
            if (hop != null)
                lw.Hopper = dev.GetAllHopperIndexesWithSameColor(hop.Color);

            string strOutlet = record.GetVal("Outlet");
            Outlet outlet = (Outlet)dev.Outlets.FromName(strOutlet);
            if(outlet != null)
                lw.Outlet = dev.GetAllOutletIndexesWithSameColor(outlet.Color);

            // TimeStamp holds ticks written by SendRecordsToLaserWriter, and it becomes the
            // template key.
            lw.key = new DateTime(long.Parse(record.GetVal("TimeStamp")));


            lw.fields.Clear();
            foreach (lblField lbl in tmpl.fields)
            {
                // Barcode fields are skipped; only text fields are sent, and their float positions
                // are rounded to ints by Convert.ToInt32.
                if (!lbl.Barcode.IsBarcode())
                {
                    fld = new LWField();
                    lw.fields.Add(fld);

                    fld.JustifyHorizontal = lbl.JustifyHorizontal;
                    fld.Left = Convert.ToInt32(lbl.Left);
                    fld.Text = record.GetVal(lbl.Name);
                    fld.Top = Convert.ToInt32(lbl.Top);
                    fld.Width = Convert.ToInt32(lbl.Width);
                }
                
            }
            Laser.AddRecord(lw);
        
        }

        public static void SendRecordsToLaserWriter(ArrayList recordKeys)
        {
            itemVal rec = null;
            DataRow dr = null;
            foreach (DateTime time in recordKeys)
            {
                if (!laserQue.Contains(time))
                {
                    rec = null;

                    lock (printLock)
                    {
                        dr = print.GetRow(time);
                        rec = print.GetRecord(dr);
                    }

                    if (rec != null)
                    {
                        rec.SetVal("TimeStamp", time.Ticks.ToString()); // the grid gives the date as text; SendRecord reads ticks
                        SendRecord(rec);
                    }
                    // The time is queued even when no record was found, so that key is not tried
                    // again until the queue is cleared.
                    laserQue.Add(time);
                }
            }
        }

        public static void StopLaserPrinting()
        {
            laserQue.Clear();
        }

        public static void ManageLaserPrinting(bool printing)
        {
            if (printing == false)
            {
            }
        }



    }
}
