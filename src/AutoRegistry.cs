/*
 * Persists named settings under one subkey of the current user's registry hive. The same Add
 * overloads either save or load, depending on the save flag. The constructor or SetRegKey creates
 * the subkey and remembers its path. Each Add then reopens it writable, writes or reads one value,
 * and closes it again, so the rk field holds a live handle only during a call. Loading an object,
 * int or bool appends the name and the loaded value to the two parallel lists.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using System.Drawing;
using System.ComponentModel;


public class AutoRegistry : System.IDisposable
{
   /// <summary>
   /// Parallel to registryValues: entry i of each list comes from the same load, in the order the
   /// loads were made.
   /// </summary>
   public ArrayList registryKeys;
   public ArrayList registryValues;
   protected string key;
   protected RegistryKey rk;

   public void SetRegKey(string key)
   {
      this.key = key;
      // CreateSubKey opens the key if it already exists, so calling this with an existing path
      // keeps the values already stored there.
      rk = Registry.CurrentUser.CreateSubKey(key);
      rk.Close();
   }

   public AutoRegistry(string key)
   {
      registryKeys = new ArrayList();
      registryValues = new ArrayList();
      this.key = key;
      rk = Registry.CurrentUser.CreateSubKey(key);
      rk.Close();
   }

   public Rectangle Add(bool save, ref Rectangle value, string name, Rectangle defaultValue)
   {
      rk = Registry.CurrentUser.OpenSubKey(key, true);
      if (rk != null)
      {
         if (save)
         {
            // A Rectangle is stored as the string its TypeConverter produces, and loading parses
            // it back through the same converter.
            TypeConverter c = TypeDescriptor.GetConverter(typeof(Rectangle));
            rk.SetValue(name, c.ConvertToString(value));
         }
         else
         {
            TypeConverter c = TypeDescriptor.GetConverter(typeof(Rectangle));
            string s = (string)rk.GetValue(name, "");
            // An empty or missing entry leaves value exactly as the caller passed it in.
            if (s.Length > 0)
            {
               value = (Rectangle)c.ConvertFromString(s);
            }
         }
      }
      if (rk != null)
         rk.Close();
      return value;
   }

   public Font Add(bool save, ref Font value, string name, Font defaultValue)
   {
      rk = Registry.CurrentUser.OpenSubKey(key, true);
      if (rk != null)
      {
         if (save)
         {
            // A Font goes through its TypeConverter as a string, in the same way as the Rectangle
            // overload.
            TypeConverter c = TypeDescriptor.GetConverter(typeof(Font));
            rk.SetValue(name, c.ConvertToString(value));
         }
         else
         {
            TypeConverter c = TypeDescriptor.GetConverter(typeof(Font));
            string s = (string)rk.GetValue(name, "");
            if (s.Length > 0)
            {
               value = c.ConvertFromString(s) as Font;
            }
         }
      }
      if (rk != null)
         rk.Close();
      return value;
   }

   public Object Add(bool save, ref Object value, string name, Object defaultValue)
   {
      rk = Registry.CurrentUser.OpenSubKey(key, true);
      if (rk != null)
      {
         if (save)
         {
            try
            {
               // Any exception from SetValue is swallowed, so a value the registry can't hold is
               // silently not written.
               rk.SetValue(name, value);
            }
            catch (System.Exception) {
            }
         }
         else
         {
            // A missing entry yields defaultValue, which is then recorded in the lists like a
            // stored value.
            value = rk.GetValue(name, defaultValue);
            registryKeys.Add(name);
            registryValues.Add(value);
         }
      }
      if (rk != null)
         rk.Close();
      return value;
   }

   public int Add(bool save, ref int value, string name, int defaultValue)
   {
      rk = Registry.CurrentUser.OpenSubKey(key, true);
      if (rk != null)
      {
         if (save)
         {
            rk.SetValue(name, value);
         }
         else
         {
            // Convert.ToInt32 accepts both a stored DWORD 5 and a stored string "5", giving 5
            // either way.
            value = Convert.ToInt32(rk.GetValue(name, defaultValue));
            registryKeys.Add(name);
            registryValues.Add(value);
         }
      }
      if (rk != null)
         rk.Close();
      return value;
   }

   /// <summary>
   /// Here value is passed by value, so a loaded result reaches the caller only through the return
   /// value.
   /// </summary>
   public bool Add(bool save, bool value, string name, bool defaultValue)
   {
      rk = Registry.CurrentUser.OpenSubKey(key, true);
      if (rk != null)
      {
         if (save)
         {
            // A bool is not a registry value kind, so SetValue stores its text, "True" or "False",
            // which Convert.ToBoolean parses back on load.
            rk.SetValue(name, value);
         }
         else
         {
            value = Convert.ToBoolean(rk.GetValue(name, defaultValue));
            registryKeys.Add(name);
            registryValues.Add(value);
         }
      }
      if (rk != null)
         rk.Close();
      return value;
   }

   public void Test(ref Object value)
   {
      value = "Test";
   }

   protected virtual void Dispose(bool disposing)
   {
   }

   #region IDisposable Members

   public void Dispose()
   {
      this.Dispose(true);
      GC.SuppressFinalize(this);
   }

   #endregion
}
