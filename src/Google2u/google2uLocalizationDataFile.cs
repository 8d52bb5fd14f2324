/*
 * Holds spreadsheet-style data as code: four row classes that turn string cells into typed fields,
 * and three singleton tables (brakes, frames, gears) that fill a Rows list from string literals
 * when first used. Each row constructor parses its cells one at a time; a cell that fails is
 * logged and its field keeps its default. A table finds a row by a rowIds value, or by that
 * member's name, which is parsed to the same integer and used as the list index. A row's values
 * can then be read back as text by column position, by column name, or all at once through
 * ToString.
 */
namespace Google2u {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    /// <summary>
    /// One brakes entry with ten public fields as its columns, in the order GetStringDataByIndex
    /// numbers them, 0 for _Prefab through 9 for _Weight.
    /// </summary>
    [Serializable]
    public class  BrakesRow : IGoogle2uRow
    {
        public string _Prefab;//Prefab

        public bool _Available;//Available

        public bool _Default;//Default

        public int _Price;//Price

        public float _Speed;//Speed

        public float _Accelerate;//Accelerate

        public float _Brake;//Brake

        public float _Handling;//Handling

        public float _Grip;//Grip

        public float _Weight;//Weight

        private static Dictionary<string, int> __cols = null;


        
  /// <summary>
  /// Takes every cell as a string, in column order after the row id. Each typed cell is parsed on
  /// its own, so one bad cell is logged while the others still fill in, and the failed field stays
  /// at its default of false or 0.
  /// </summary>
  public BrakesRow(string __GOOGLEFU_ID,string __Prefab,string __Available,string __Default,string __Price,string __Speed,string __Accelerate,string __Brake,string __Handling,string __Grip,string __Weight)
  {
    // Trim drops surrounding whitespace from the prefab name; a null argument would throw here,
    // before any other column is parsed.
    this._Prefab=__Prefab.Trim();
    bool b32_Available;
    // bool.TryParse ignores case and surrounding whitespace, so the table's "TRUE" and "FALSE"
    // literals become true and false; text such as "1" or "yes" fails and is logged.
    if(bool.TryParse(__Available,out b32_Available)) 
    {
      this._Available=b32_Available;
    }
      else
    {
      Debug.LogError("Failed To Convert _Available string: "+__Available+" to bool");
    }
    bool b33_Default;
    if(bool.TryParse(__Default,out b33_Default)) 
    {
      this._Default=b33_Default;
    }
      else
    {
      Debug.LogError("Failed To Convert _Default string: "+__Default+" to bool");
    }
    int i50_Price;
    // NumberStyles.Any with the invariant culture allows signs, group separators and surrounding
    // spaces regardless of the device locale, so "1,000" reads as 1000; for an int, "10.0" passes
    // but "10.5" fails.
    if(int.TryParse(__Price,NumberStyles.Any,CultureInfo.InvariantCulture,out i50_Price)) 
    {
      this._Price=i50_Price;
    }
      else
    {
      Debug.LogError("Failed To Convert _Price string: "+__Price+" to int");
    }
    float f63_Speed;
    // Float columns use the same invariant rules, so "0.5" always means one half whatever the
    // player's regional settings.
    if(float.TryParse(__Speed,NumberStyles.Any,CultureInfo.InvariantCulture,out f63_Speed)) 
    {
      this._Speed=f63_Speed;
    }
      else
    {
      Debug.LogError("Failed To Convert _Speed string: "+__Speed+" to float");
    }
    float f73_Accelerate;
    if(float.TryParse(__Accelerate,NumberStyles.Any,CultureInfo.InvariantCulture,out f73_Accelerate)) 
    {
      this._Accelerate=f73_Accelerate;
    }
      else
    {
      Debug.LogError("Failed To Convert _Accelerate string: "+__Accelerate+" to float");
    }
    float f79_Brake;
    if(float.TryParse(__Brake,NumberStyles.Any,CultureInfo.InvariantCulture,out f79_Brake)) 
    {
      this._Brake=f79_Brake;
    }
      else
    {
      Debug.LogError("Failed To Convert _Brake string: "+__Brake+" to float");
    }
    float f85_Handling;
    if(float.TryParse(__Handling,NumberStyles.Any,CultureInfo.InvariantCulture,out f85_Handling)) 
    {
      this._Handling=f85_Handling;
    }
      else
    {
      Debug.LogError("Failed To Convert _Handling string: "+__Handling+" to float");
    }
    float f91_Grip;
    if(float.TryParse(__Grip,NumberStyles.Any,CultureInfo.InvariantCulture,out f91_Grip)) 
    {
      this._Grip=f91_Grip;
    }
      else
    {
      Debug.LogError("Failed To Convert _Grip string: "+__Grip+" to float");
    }
    float f94_Weight;
    if(float.TryParse(__Weight,NumberStyles.Any,CultureInfo.InvariantCulture,out f94_Weight)) 
    {
      this._Weight=f94_Weight;
    }
      else
    {
      Debug.LogError("Failed To Convert _Weight string: "+__Weight+" to float");
    }
  }
  /// <summary>
  /// Count of columns reachable through the indexer and GetStringDataByIndex; valid positions run 0
  /// to Length - 1, here 0 to 9.
  /// </summary>
  public int Length 
  {
    get 
    {
      return 10;
    }
  }
  /// <summary>
  /// Read-only positional access: row[4] returns the speed as text, the same as
  /// GetStringDataByIndex(4).
  /// </summary>
  public string this[int i] 
  {
    get
    {
        return GetStringDataByIndex(i);
    }
  }
  /// <summary>
  /// Maps a column position to its field's text. Positions outside 0 to 9, negatives included,
  /// reach the default case and return an empty string instead of throwing.
  /// </summary>
  public string GetStringDataByIndex(int index) 
  {
    string ret = string.Empty;
    switch(index)
    {
        case 0:
          ret = _Prefab.ToString();
          break;

        case 1:
          ret = _Available.ToString();
          break;

        case 2:
          ret = _Default.ToString();
          break;

        case 3:
          ret = _Price.ToString();
          break;

        case 4:
          // Numeric fields are formatted with their own ToString, so a speed of 0 comes back as
          // "0" and a weight of 3 as "3".
          ret = _Speed.ToString();
          break;

        case 5:
          ret = _Accelerate.ToString();
          break;

        case 6:
          ret = _Brake.ToString();
          break;

        case 7:
          ret = _Handling.ToString();
          break;

        case 8:
          ret = _Grip.ToString();
          break;

        case 9:
          ret = _Weight.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// Same lookup by column header name. The match is exact and case-sensitive, so "price" or an
  /// unknown name returns an empty string.
  /// </summary>
  public string GetStringData(string colID) 
  {
    string ret = string.Empty;
    switch(colID)
    {
        case "Prefab":
          ret = _Prefab.ToString();
          break;

        case "Available":
          ret = _Available.ToString();
          break;

        case "Default":
          ret = _Default.ToString();
          break;

        case "Price":
          ret = _Price.ToString();
          break;

        case "Speed":
          ret = _Speed.ToString();
          break;

        case "Accelerate":
          ret = _Accelerate.ToString();
          break;

        case "Brake":
          ret = _Brake.ToString();
          break;

        case "Handling":
          ret = _Handling.ToString();
          break;

        case "Grip":
          ret = _Grip.ToString();
          break;

        case "Weight":
          ret = _Weight.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// Joins every column as "{Name : value} " in column order, each pair followed by a space, so the
  /// result ends with a space; for BR_DISC it begins "{Prefab : discBrakes} {Available : True} ".
  /// </summary>
  public override string ToString()
  {
    string str = string.Empty;
      str +=  "{Prefab : "+_Prefab.ToString()+"} ";

      str +=  "{Available : "+_Available.ToString()+"} ";

      str +=  "{Default : "+_Default.ToString()+"} ";

      str +=  "{Price : "+_Price.ToString()+"} ";

      str +=  "{Speed : "+_Speed.ToString()+"} ";

      str +=  "{Accelerate : "+_Accelerate.ToString()+"} ";

      str +=  "{Brake : "+_Brake.ToString()+"} ";

      str +=  "{Handling : "+_Handling.ToString()+"} ";

      str +=  "{Grip : "+_Grip.ToString()+"} ";

      str +=  "{Weight : "+_Weight.ToString()+"} ";
   	return str;
    }
   }
    /// <summary>
    /// The brakes table: one shared instance whose Rows list is filled once, in the same order as
    /// rowNames and the rowIds values, so an id's integer value is its list index.
    /// </summary>
    public sealed class Brakes : IGoogle2uDB
    {
        /// <summary>
        /// Keeping the instance in a nested class's static readonly field has the runtime build the
        /// table once, no later than the first read of Instance.
        /// </summary>
        private class NestedBrakes { static internal readonly Brakes instance = new Brakes(); }
        /// <summary>
        /// Row names by position; entry i must name the same row as rowIds value i and Rows[i].
        /// </summary>
        public string[] rowNames = new string[]{"BR_CANTILEVER","BR_VBRAKE","BR_DISC","BR_DISC_HYDRAULIC"};
        /// <summary>
        /// The explicit values 0 to 3 are the list indexes every lookup below uses; a new row needs
        /// a member with the next value and a Rows.Add at the same position.
        /// </summary>
        public enum rowIds{
         BR_CANTILEVER=0 ,
 BR_VBRAKE=1 ,
 BR_DISC=2 ,
 BR_DISC_HYDRAULIC=3         };
        public List<BrakesRow> Rows = new List<BrakesRow>();
        public static Brakes Instance {
            get
            {
                return NestedBrakes.instance;
            }
        }
        /// <summary>
        /// Private, so the only Brakes is the one NestedBrakes creates.
        /// </summary>
        private Brakes()
        {
            // Arguments per row: id, prefab, Available, Default, Price, Speed, Accelerate, Brake,
            // Handling, Grip, Weight. BR_VBRAKE uses the same cantilever prefab as this row, so a
            // prefab name does not identify a row.
            Rows.Add(new BrakesRow(  "BR_CANTILEVER","cantileverBrakes","FALSE","FALSE","10","0","0","3","0","0","1"));
            Rows.Add(new BrakesRow(  "BR_VBRAKE","cantileverBrakes","TRUE","FALSE","30","0","0","6","0","0","1"));
            // BR_DISC is the only brakes row with Default TRUE; its Brake of 12 sits between the
            // V-brake's 6 and the hydraulic disc's 15.
            Rows.Add(new BrakesRow(  "BR_DISC","discBrakes","TRUE","TRUE","100","0","0","12","0","0","3"));
            Rows.Add(new BrakesRow(  "BR_DISC_HYDRAULIC","discBrakes","FALSE","FALSE","160","0","0","15","0","0","4"));
        }
        /// <summary>
        /// Finds a row by its enum member name: "BR_DISC" parses to 2 and returns Rows[2], the disc
        /// row priced 100. The match is case-sensitive, and an unknown or null name makes
        /// Enum.Parse throw an ArgumentException type, which is logged before null is returned.
        /// </summary>
        public IGoogle2uRow GetGenRow( string in_RowString){
        IGoogle2uRow row = null;
        try
        {
            row = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
        }
        catch(ArgumentException)
        {
            Debug.LogError(in_RowString+ " is not a member of the rowIds enumeration.");
        }
        return row;
      }    
      /// <summary>
      /// Typed-id overload that returns the row through the shared row interface; the enum cast is
      /// the list index, so BR_DISC_HYDRAULIC gives Rows[3].
      /// </summary>
      public IGoogle2uRow GetGenRow( rowIds in_RowID){
        IGoogle2uRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(KeyNotFoundException e)
        {
          Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return row;
      }
      /// <summary>
      /// Same lookup as the typed GetGenRow but returns the concrete BrakesRow, so fields such as
      /// _Brake can be read without a cast.
      /// </summary>
      public BrakesRow GetRow(rowIds in_RowID )
      {
        BrakesRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(KeyNotFoundException e)
        {
          Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return row;
      }
      /// <summary>
      /// Name-based lookup that returns BrakesRow; failures are handled as in the string GetGenRow,
      /// so a caller must check for null.
      /// </summary>
      public BrakesRow GetRow(string in_RowString )
      {
        BrakesRow row = null;
        try
        {
            row = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
        }
        catch(ArgumentException)
        {
            Debug.LogError(in_RowString+ " is not a member of the rowIds enumeration.");
        }
        return row;
    }
   }
   
   /// <summary>
   /// Frame entry with the same ten columns, parsing rules and text accessors as BrakesRow, so its
   /// positions 0 to 9 mean the same columns.
   /// </summary>
   [Serializable]
    public class  FrameRow : IGoogle2uRow
    {
        public string _Prefab;//Prefab

        public bool _Available;//Available

        public bool _Default;//Default

        public int _Price;//Price

        public float _Speed;//Speed

        public float _Accelerate;//Accelerate

        public float _Brake;//Brake

        public float _Handling;//Handling

        public float _Grip;//Grip

        public float _Weight;//Weight

        private static Dictionary<string, int> __cols = null;


        
  /// <summary>
  /// As with brakes, each cell is parsed separately, and an unparsable cell leaves its field at
  /// false or 0 after a logged error.
  /// </summary>
  public FrameRow(string __GOOGLEFU_ID,string __Prefab,string __Available,string __Default,string __Price,string __Speed,string __Accelerate,string __Brake,string __Handling,string __Grip,string __Weight)
  {
    this._Prefab=__Prefab.Trim();
    bool b34_Available;
    if(bool.TryParse(__Available,out b34_Available)) 
    {
      this._Available=b34_Available;
    }
      else
    {
      Debug.LogError("Failed To Convert _Available string: "+__Available+" to bool");
    }
    bool b35_Default;
    if(bool.TryParse(__Default,out b35_Default)) 
    {
      this._Default=b35_Default;
    }
      else
    {
      Debug.LogError("Failed To Convert _Default string: "+__Default+" to bool");
    }
    int i51_Price;
    // The frame prices "250" and "400" parse straight to ints; two rows may share a price.
    if(int.TryParse(__Price,NumberStyles.Any,CultureInfo.InvariantCulture,out i51_Price)) 
    {
      this._Price=i51_Price;
    }
      else
    {
      Debug.LogError("Failed To Convert _Price string: "+__Price+" to int");
    }
    float f64_Speed;
    if(float.TryParse(__Speed,NumberStyles.Any,CultureInfo.InvariantCulture,out f64_Speed)) 
    {
      this._Speed=f64_Speed;
    }
      else
    {
      Debug.LogError("Failed To Convert _Speed string: "+__Speed+" to float");
    }
    float f74_Accelerate;
    if(float.TryParse(__Accelerate,NumberStyles.Any,CultureInfo.InvariantCulture,out f74_Accelerate)) 
    {
      this._Accelerate=f74_Accelerate;
    }
      else
    {
      Debug.LogError("Failed To Convert _Accelerate string: "+__Accelerate+" to float");
    }
    float f80_Brake;
    if(float.TryParse(__Brake,NumberStyles.Any,CultureInfo.InvariantCulture,out f80_Brake)) 
    {
      this._Brake=f80_Brake;
    }
      else
    {
      Debug.LogError("Failed To Convert _Brake string: "+__Brake+" to float");
    }
    float f86_Handling;
    if(float.TryParse(__Handling,NumberStyles.Any,CultureInfo.InvariantCulture,out f86_Handling)) 
    {
      this._Handling=f86_Handling;
    }
      else
    {
      Debug.LogError("Failed To Convert _Handling string: "+__Handling+" to float");
    }
    float f92_Grip;
    if(float.TryParse(__Grip,NumberStyles.Any,CultureInfo.InvariantCulture,out f92_Grip)) 
    {
      this._Grip=f92_Grip;
    }
      else
    {
      Debug.LogError("Failed To Convert _Grip string: "+__Grip+" to float");
    }
    float f95_Weight;
    if(float.TryParse(__Weight,NumberStyles.Any,CultureInfo.InvariantCulture,out f95_Weight)) 
    {
      this._Weight=f95_Weight;
    }
      else
    {
      Debug.LogError("Failed To Convert _Weight string: "+__Weight+" to float");
    }
  }
  /// <summary>
  /// Ten columns, matching the cases in GetStringDataByIndex below.
  /// </summary>
  public int Length 
  {
    get 
    {
      return 10;
    }
  }
  public string this[int i] 
  {
    get
    {
        return GetStringDataByIndex(i);
    }
  }
  public string GetStringDataByIndex(int index) 
  {
    string ret = string.Empty;
    switch(index)
    {
        case 0:
          ret = _Prefab.ToString();
          break;

        case 1:
          ret = _Available.ToString();
          break;

        case 2:
          ret = _Default.ToString();
          break;

        case 3:
          ret = _Price.ToString();
          break;

        case 4:
          ret = _Speed.ToString();
          break;

        case 5:
          ret = _Accelerate.ToString();
          break;

        case 6:
          ret = _Brake.ToString();
          break;

        case 7:
          ret = _Handling.ToString();
          break;

        case 8:
          ret = _Grip.ToString();
          break;

        case 9:
          ret = _Weight.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// Header names must match exactly, so "Handling" works but "handling" returns an empty string.
  /// </summary>
  public string GetStringData(string colID) 
  {
    string ret = string.Empty;
    switch(colID)
    {
        case "Prefab":
          ret = _Prefab.ToString();
          break;

        case "Available":
          ret = _Available.ToString();
          break;

        case "Default":
          ret = _Default.ToString();
          break;

        case "Price":
          ret = _Price.ToString();
          break;

        case "Speed":
          ret = _Speed.ToString();
          break;

        case "Accelerate":
          ret = _Accelerate.ToString();
          break;

        case "Brake":
          ret = _Brake.ToString();
          break;

        case "Handling":
          ret = _Handling.ToString();
          break;

        case "Grip":
          ret = _Grip.ToString();
          break;

        case "Weight":
          ret = _Weight.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// The text has the same "{Name : value} " layout as the brakes rows, so the two can be compared
  /// side by side in a log.
  /// </summary>
  public override string ToString()
  {
    string str = string.Empty;
      str +=  "{Prefab : "+_Prefab.ToString()+"} ";

      str +=  "{Available : "+_Available.ToString()+"} ";

      str +=  "{Default : "+_Default.ToString()+"} ";

      str +=  "{Price : "+_Price.ToString()+"} ";

      str +=  "{Speed : "+_Speed.ToString()+"} ";

      str +=  "{Accelerate : "+_Accelerate.ToString()+"} ";

      str +=  "{Brake : "+_Brake.ToString()+"} ";

      str +=  "{Handling : "+_Handling.ToString()+"} ";

      str +=  "{Grip : "+_Grip.ToString()+"} ";

      str +=  "{Weight : "+_Weight.ToString()+"} ";
   	return str;
    }
   }
    /// <summary>
    /// The frame table: five rows indexed 0 to 4 by rowIds, with the same singleton and
    /// index-by-enum scheme as Brakes.
    /// </summary>
    public sealed class Frame : IGoogle2uDB
    {
        /// <summary>
        /// The nested static field holds the one Frame, built no later than the first read of
        /// Instance.
        /// </summary>
        private class NestedFrame { static internal readonly Frame instance = new Frame(); }
        /// <summary>
        /// Five names, whose order must match both rowIds and the Rows.Add calls in the
        /// constructor.
        /// </summary>
        public string[] rowNames = new string[]{"FR_OLDSCHOOL","FR_TOURING","FR_RACE","FR_CROSS","FR_MTB"};
        public enum rowIds{
         FR_OLDSCHOOL=0 ,
 FR_TOURING=1 ,
 FR_RACE=2 ,
 FR_CROSS=3 ,
 FR_MTB=4         };
        public List<FrameRow> Rows = new List<FrameRow>();
        public static Frame Instance {
            get
            {
                return NestedFrame.instance;
            }
        }
        private Frame()
        {
            // FR_OLDSCHOOL and FR_CROSS share the prefab frame_a, and FR_RACE and FR_MTB share
            // frame_c; those rows differ only in their numbers. FR_MTB is the only frame with
            // Default TRUE.
            Rows.Add(new FrameRow(  "FR_OLDSCHOOL","frame_a","FALSE","FALSE","50","1","0","0","3","0","20"));
            Rows.Add(new FrameRow(  "FR_TOURING","frame_b","TRUE","FALSE","120","3","1","0","6","0","15"));
            Rows.Add(new FrameRow(  "FR_RACE","frame_c","FALSE","FALSE","250","5","2","0","1","0","6"));
            Rows.Add(new FrameRow(  "FR_CROSS","frame_a","TRUE","FALSE","250","3","1","0","11","2","10"));
            Rows.Add(new FrameRow(  "FR_MTB","frame_c","TRUE","TRUE","400","2","1","0","15","4","12"));
        }
        /// <summary>
        /// Example: "FR_MTB" parses to 4 and returns the row priced 400 with Handling 15; "fr_mtb"
        /// fails the case-sensitive parse, is logged, and gives null.
        /// </summary>
        public IGoogle2uRow GetGenRow( string in_RowString){
        IGoogle2uRow row = null;
        try
        {
            row = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
        }
        catch(ArgumentException)
        {
            Debug.LogError(in_RowString+ " is not a member of the rowIds enumeration.");
        }
        return row;
      }    
      /// <summary>
      /// The enum value itself is the list index, so FR_TOURING returns Rows[1].
      /// </summary>
      public IGoogle2uRow GetGenRow( rowIds in_RowID){
        IGoogle2uRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(KeyNotFoundException e)
        {
          Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return row;
      }
      /// <summary>
      /// Typed lookup returning FrameRow, so frame fields such as _Weight can be read directly.
      /// </summary>
      public FrameRow GetRow(rowIds in_RowID )
      {
        FrameRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(KeyNotFoundException e)
        {
          Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return row;
      }
      /// <summary>
      /// String lookup returning FrameRow; a name outside rowIds is logged and null is returned.
      /// </summary>
      public FrameRow GetRow(string in_RowString )
      {
        FrameRow row = null;
        try
        {
            row = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
        }
        catch(ArgumentException)
        {
            Debug.LogError(in_RowString+ " is not a member of the rowIds enumeration.");
        }
        return row;
    }
   }
   
   /// <summary>
   /// Gear entry sharing the same ten-column layout, parsing and accessors as the brake and frame
   /// rows.
   /// </summary>
   [Serializable]
    public class  GearRow : IGoogle2uRow
    {
        public string _Prefab;//Prefab

        public bool _Available;//Available

        public bool _Default;//Default

        public int _Price;//Price

        public float _Speed;//Speed

        public float _Accelerate;//Accelerate

        public float _Brake;//Brake

        public float _Handling;//Handling

        public float _Grip;//Grip

        public float _Weight;//Weight

        private static Dictionary<string, int> __cols = null;


        
  /// <summary>
  /// Cells are parsed one at a time as in the other rows, so a bad cell only affects its own field.
  /// </summary>
  public GearRow(string __GOOGLEFU_ID,string __Prefab,string __Available,string __Default,string __Price,string __Speed,string __Accelerate,string __Brake,string __Handling,string __Grip,string __Weight)
  {
    this._Prefab=__Prefab.Trim();
    bool b36_Available;
    if(bool.TryParse(__Available,out b36_Available)) 
    {
      this._Available=b36_Available;
    }
      else
    {
      Debug.LogError("Failed To Convert _Available string: "+__Available+" to bool");
    }
    bool b37_Default;
    if(bool.TryParse(__Default,out b37_Default)) 
    {
      this._Default=b37_Default;
    }
      else
    {
      Debug.LogError("Failed To Convert _Default string: "+__Default+" to bool");
    }
    int i52_Price;
    if(int.TryParse(__Price,NumberStyles.Any,CultureInfo.InvariantCulture,out i52_Price)) 
    {
      this._Price=i52_Price;
    }
      else
    {
      Debug.LogError("Failed To Convert _Price string: "+__Price+" to int");
    }
    float f65_Speed;
    if(float.TryParse(__Speed,NumberStyles.Any,CultureInfo.InvariantCulture,out f65_Speed)) 
    {
      this._Speed=f65_Speed;
    }
      else
    {
      Debug.LogError("Failed To Convert _Speed string: "+__Speed+" to float");
    }
    float f75_Accelerate;
    if(float.TryParse(__Accelerate,NumberStyles.Any,CultureInfo.InvariantCulture,out f75_Accelerate)) 
    {
      this._Accelerate=f75_Accelerate;
    }
      else
    {
      Debug.LogError("Failed To Convert _Accelerate string: "+__Accelerate+" to float");
    }
    float f81_Brake;
    if(float.TryParse(__Brake,NumberStyles.Any,CultureInfo.InvariantCulture,out f81_Brake)) 
    {
      this._Brake=f81_Brake;
    }
      else
    {
      Debug.LogError("Failed To Convert _Brake string: "+__Brake+" to float");
    }
    float f87_Handling;
    if(float.TryParse(__Handling,NumberStyles.Any,CultureInfo.InvariantCulture,out f87_Handling)) 
    {
      this._Handling=f87_Handling;
    }
      else
    {
      Debug.LogError("Failed To Convert _Handling string: "+__Handling+" to float");
    }
    float f93_Grip;
    if(float.TryParse(__Grip,NumberStyles.Any,CultureInfo.InvariantCulture,out f93_Grip)) 
    {
      this._Grip=f93_Grip;
    }
      else
    {
      Debug.LogError("Failed To Convert _Grip string: "+__Grip+" to float");
    }
    float f96_Weight;
    if(float.TryParse(__Weight,NumberStyles.Any,CultureInfo.InvariantCulture,out f96_Weight)) 
    {
      this._Weight=f96_Weight;
    }
      else
    {
      Debug.LogError("Failed To Convert _Weight string: "+__Weight+" to float");
    }
  }
  /// <summary>
  /// Ten columns here too, so positions 0 to 9 line up with the other part rows.
  /// </summary>
  public int Length 
  {
    get 
    {
      return 10;
    }
  }
  public string this[int i] 
  {
    get
    {
        return GetStringDataByIndex(i);
    }
  }
  public string GetStringDataByIndex(int index) 
  {
    string ret = string.Empty;
    switch(index)
    {
        case 0:
          ret = _Prefab.ToString();
          break;

        case 1:
          ret = _Available.ToString();
          break;

        case 2:
          ret = _Default.ToString();
          break;

        case 3:
          ret = _Price.ToString();
          break;

        case 4:
          ret = _Speed.ToString();
          break;

        case 5:
          ret = _Accelerate.ToString();
          break;

        case 6:
          ret = _Brake.ToString();
          break;

        case 7:
          ret = _Handling.ToString();
          break;

        case 8:
          ret = _Grip.ToString();
          break;

        case 9:
          ret = _Weight.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// Case-sensitive header lookup; an unknown name gives an empty string.
  /// </summary>
  public string GetStringData(string colID) 
  {
    string ret = string.Empty;
    switch(colID)
    {
        case "Prefab":
          ret = _Prefab.ToString();
          break;

        case "Available":
          ret = _Available.ToString();
          break;

        case "Default":
          ret = _Default.ToString();
          break;

        case "Price":
          ret = _Price.ToString();
          break;

        case "Speed":
          ret = _Speed.ToString();
          break;

        case "Accelerate":
          ret = _Accelerate.ToString();
          break;

        case "Brake":
          ret = _Brake.ToString();
          break;

        case "Handling":
          ret = _Handling.ToString();
          break;

        case "Grip":
          ret = _Grip.ToString();
          break;

        case "Weight":
          ret = _Weight.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// Same layout as the other part rows, ending with a trailing space.
  /// </summary>
  public override string ToString()
  {
    string str = string.Empty;
      str +=  "{Prefab : "+_Prefab.ToString()+"} ";

      str +=  "{Available : "+_Available.ToString()+"} ";

      str +=  "{Default : "+_Default.ToString()+"} ";

      str +=  "{Price : "+_Price.ToString()+"} ";

      str +=  "{Speed : "+_Speed.ToString()+"} ";

      str +=  "{Accelerate : "+_Accelerate.ToString()+"} ";

      str +=  "{Brake : "+_Brake.ToString()+"} ";

      str +=  "{Handling : "+_Handling.ToString()+"} ";

      str +=  "{Grip : "+_Grip.ToString()+"} ";

      str +=  "{Weight : "+_Weight.ToString()+"} ";
   	return str;
    }
   }
    /// <summary>
    /// The gear table: eight rows indexed 0 to 7 by rowIds, with the same singleton and
    /// index-by-enum scheme as Brakes and Frame.
    /// </summary>
    public sealed class Gear : IGoogle2uDB
    {
        /// <summary>
        /// The nested static field holds the one Gear, built no later than the first read of
        /// Instance.
        /// </summary>
        private class NestedGear { static internal readonly Gear instance = new Gear(); }
        /// <summary>
        /// Eight names, whose order must match rowIds and the order of the Rows.Add calls.
        /// </summary>
        public string[] rowNames = new string[]{"GR_SINGLE_SLOW","GR_SINGLE_FAST","GR_HUB3","GR_HUB7","GR_HUB14","GR_DERAILLEUR_SLOW","GR_DERAILLEUR_MEDIUM","GR_DERAILLEUR_FAST"};
        public enum rowIds{
         GR_SINGLE_SLOW=0 ,
 GR_SINGLE_FAST=1 ,
 GR_HUB3=2 ,
 GR_HUB7=3 ,
 GR_HUB14=4 ,
 GR_DERAILLEUR_SLOW=5 ,
 GR_DERAILLEUR_MEDIUM=6 ,
 GR_DERAILLEUR_FAST=7         };
        public List<GearRow> Rows = new List<GearRow>();
        public static Gear Instance {
            get
            {
                return NestedGear.instance;
            }
        }
        private Gear()
        {
            // The two single-speed rows trade Speed against Accelerate, 1 and 8 versus 8 and 1.
            // GR_HUB3, GR_HUB7 and GR_HUB14 all share the gearHub prefab.
            Rows.Add(new GearRow(  "GR_SINGLE_SLOW","gearSingleSlow","FALSE","FALSE","10","1","8","0","0","0","1"));
            Rows.Add(new GearRow(  "GR_SINGLE_FAST","gearSingleFast","TRUE","FALSE","10","8","1","0","0","0","1"));
            Rows.Add(new GearRow(  "GR_HUB3","gearHub","FALSE","FALSE","30","5","3","0","0","0","7"));
            Rows.Add(new GearRow(  "GR_HUB7","gearHub","TRUE","FALSE","50","5","4","0","0","0","7"));
            Rows.Add(new GearRow(  "GR_HUB14","gearHub","FALSE","FALSE","500","6","10","0","0","0","5"));
            Rows.Add(new GearRow(  "GR_DERAILLEUR_SLOW","gearSlow","TRUE","FALSE","200","4","14","0","0","0","3"));
            // GR_DERAILLEUR_MEDIUM is the only gear with Default TRUE; the three derailleur rows
            // all cost 200 and weigh 3.
            Rows.Add(new GearRow(  "GR_DERAILLEUR_MEDIUM","gearMedium","TRUE","TRUE","200","8","10","0","0","0","3"));
            Rows.Add(new GearRow(  "GR_DERAILLEUR_FAST","gearFast","TRUE","FALSE","200","12","6","0","0","0","3"));
        }
        /// <summary>
        /// Example: "GR_HUB7" parses to 3 and returns the row priced 50 with Speed 5 and Accelerate
        /// 4; a name outside rowIds is logged and null is returned.
        /// </summary>
        public IGoogle2uRow GetGenRow( string in_RowString){
        IGoogle2uRow row = null;
        try
        {
            row = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
        }
        catch(ArgumentException)
        {
            Debug.LogError(in_RowString+ " is not a member of the rowIds enumeration.");
        }
        return row;
      }    
      /// <summary>
      /// GR_DERAILLEUR_FAST casts to 7, the last entry in Rows.
      /// </summary>
      public IGoogle2uRow GetGenRow( rowIds in_RowID){
        IGoogle2uRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(KeyNotFoundException e)
        {
          Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return row;
      }
      /// <summary>
      /// Typed lookup returning GearRow, so its fields can be read without a cast.
      /// </summary>
      public GearRow GetRow(rowIds in_RowID )
      {
        GearRow row = null;
        try
        {
            row = Rows[(int)in_RowID];
        }
        catch(KeyNotFoundException e)
        {
          Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return row;
      }
      /// <summary>
      /// String lookup returning GearRow; callers must handle a null result.
      /// </summary>
      public GearRow GetRow(string in_RowString )
      {
        GearRow row = null;
        try
        {
            row = Rows[(int)Enum.Parse(typeof(rowIds),in_RowString)];
        }
        catch(ArgumentException)
        {
            Debug.LogError(in_RowString+ " is not a member of the rowIds enumeration.");
        }
        return row;
    }
   }
   
   /// <summary>
   /// One localization entry: two integer columns followed by three text columns named test, en and
   /// de, in that positional order.
   /// </summary>
   [Serializable]
    public class  LocalizationTableRow : IGoogle2uRow
    {
        public int _Sprites;//Sprites

        public int _Replacements;//Replacements

        public string _test;//test

        public string _en;//en

        public string _de;//de


        
  /// <summary>
  /// Integers are parsed first and text last. Each text cell is trimmed, so a null text cell throws
  /// after the integer fields are already set.
  /// </summary>
  public LocalizationTableRow(string __GOOGLEFU_ID,string __Sprites,string __Replacements,string __test,string __en,string __de)
  {
    int i26_Sprites;
    // A blank Sprites or Replacements cell fails int.TryParse, is logged, and leaves the field at
    // 0.
    if(int.TryParse(__Sprites,NumberStyles.Any,CultureInfo.InvariantCulture,out i26_Sprites)) 
    {
      this._Sprites=i26_Sprites;
    }
      else
    {
      Debug.LogError("Failed To Convert _Sprites string: "+__Sprites+" to int");
    }
    int i27_Replacements;
    if(int.TryParse(__Replacements,NumberStyles.Any,CultureInfo.InvariantCulture,out i27_Replacements)) 
    {
      this._Replacements=i27_Replacements;
    }
      else
    {
      Debug.LogError("Failed To Convert _Replacements string: "+__Replacements+" to int");
    }
    this._test=__test.Trim();
    this._en=__en.Trim();
    this._de=__de.Trim();
  }
  /// <summary>
  /// Five columns, so valid positions are 0 to 4; position 5 returns an empty string.
  /// </summary>
  public int Length 
  {
    get 
    {
      return 5;
    }
  }
  public string this[int i] 
  {
    get
    {
        return GetStringDataByIndex(i);
    }
  }
  /// <summary>
  /// Positions 0 and 1 return integers as text and 2 to 4 return the trimmed strings.
  /// </summary>
  public string GetStringDataByIndex(int index) 
  {
    string ret = string.Empty;
    switch(index)
    {
        case 0:
          ret = _Sprites.ToString();
          break;

        case 1:
          ret = _Replacements.ToString();
          break;

        case 2:
          ret = _test.ToString();
          break;

        case 3:
          ret = _en.ToString();
          break;

        case 4:
          ret = _de.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// The language headers are lower-case, so "en" matches but "EN" returns an empty string.
  /// </summary>
  public string GetStringData(string colID) 
  {
    string ret = string.Empty;
    switch(colID)
    {
        case "Sprites":
          ret = _Sprites.ToString();
          break;

        case "Replacements":
          ret = _Replacements.ToString();
          break;

        case "test":
          ret = _test.ToString();
          break;

        case "en":
          ret = _en.ToString();
          break;

        case "de":
          ret = _de.ToString();
          break;
        default:
        break;
      }
      return ret;
  }

  
  /// <summary>
  /// Builds the same "{Name : value} " text as the part rows, over these five columns.
  /// </summary>
  public override string ToString()
  {
    string str = string.Empty;
      str +=  "{Sprites : "+_Sprites.ToString()+"} ";

      str +=  "{Replacements : "+_Replacements.ToString()+"} ";

      str +=  "{test : "+_test.ToString()+"} ";

      str +=  "{en : "+_en.ToString()+"} ";

      str +=  "{de : "+_de.ToString()+"} ";
   	return str;
    }
   }
}
