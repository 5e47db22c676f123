using System;
using System.Runtime.CompilerServices;

namespace _123ASCII
{
	//Format of input file source
	public enum ColumnDivider
    {
		///<summary>Read values with predefined distance foro each point key</summary> 
		CustomFormat,
		///<summary>Blank spaces (" ") </summary> 
		BlankSpace,
		///<summary>Custom character as separator</summary> 
		CustomCharacter,
	}

    /// <summary>
    /// Rotating line 2D plot from one to another point
    /// </summary>
    public enum BlockDirection
    {
        ///<summary>From point one to point two</summary> 
        FROM_POINT_1,
        ///<summary>From point two to point one from</summary> 
        FROM_POINT_2,
    }


    /// <summary>
    /// Says whether a block uses a single pair of points or several pairs.
    /// </summary>
    public enum BlockGoup
    {
        ///<summary>Single pair of points</summary> 
        SINGLE,
        ///<summary>Multiple pair of points</summary> 
        MULTIPLE,
    }

    /// <summary>
    /// Type of mask used
    /// </summary>
    public enum MaskType
    {
        ///<summary>Insert each point to multiple cad objects</summary> 
        POINT,
        ///<summary>Connect points with polyline or lines</summary> 
        BLOCK,
    }

    /// <summary>
    /// Autocad object that will be used in BLOCK creation
    /// </summary>
    public enum LineConnectionObject
    {
        /// <summary>
        /// Single line
        /// </summary>
        LINE,
        ///<summary>Two dimensional polyline</summary> 
        POLYLINE_2D,
        ///<summary>Three dimensional polyline</summary> 
        POLYLINE_3D,
    }

    /// <summary>
    /// Class of a source line. Blank and comment rows are kept in the table but flagged so that
    /// they are skipped as data.
    /// </summary>
    public enum LineType
    {

        BLANK,
        COMMENT,
        OTHER
    }
    /// <summary>
    /// A parameterless callback that returns nothing.
    /// </summary>
    public delegate void EmtpyDelegate();

}
