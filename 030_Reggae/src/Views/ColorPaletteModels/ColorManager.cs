/*
 * Maps byte color indices to palette entries and hands out WPF brushes for them through a shared
 * instance. A static dictionary holds one Pair per index, and each Pair owns a ColorIndex parsed
 * from its string and a Brush that starts empty. GetBrush fills that cache on first request
 * through CreateBrush, which gives indices 7, 0 and 255 gradient brushes and every other index a
 * solid brush of its parsed color. Because the table is static, the cached brushes are shared by
 * every ColorManager object. The indexer and GetBrush both throw KeyNotFoundException for an index
 * that has no entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Reggae.Views.ColorPaletteModels
{
    public class ColorManager
    {
        /// <summary>
        /// Lookups go by key, so the order of entries here does not matter. Each value string
        /// starts with its own key padded to three characters, then an underscore and six hex
        /// digits, and is handed to the ColorIndex constructor. The whole table is built and parsed
        /// when the class is first used, and a repeated key would make that static initialization
        /// throw.
        /// </summary>
        private static Dictionary<byte, Pair> colors = new Dictionary<byte, Pair>()
        {
            { 0, new("0  _000000" ) },
            { 250, new("250_545454" ) },
            { 251, new("251_767676" ) },
            { 8, new("8  _808080" ) },
            { 252, new("252_989898" ) },
            { 253, new("253_BBBBBB" ) },
            { 9, new("9  _C0C0C0" ) },
            { 254, new("254_DDDDDD" ) },
            { 255, new("255_FFFFFF" ) },
            { 7, new("7  _FFFFFF" ) },
            { 248, new("248_26000A" ) },
            { 249, new("249_261318" ) },
            { 247, new("247_4D2630" ) },
            { 243, new("243_A65368" ) },
            { 240, new("240_FF0040" ) },
            { 244, new("244_800020" ) },
            { 245, new("245_804050" ) },
            { 242, new("242_A60029" ) },
            { 246, new("246_4D0013" ) },
            { 241, new("241_FF809F" ) },
            { 18, new("18 _260000" ) },
            { 16, new("16 _4D0000" ) },
            { 19, new("19 _261313" ) },
            { 14, new("14 _800000" ) },
            { 12, new("12 _A60000" ) },
            { 17, new("17 _4D2626" ) },
            { 10, new("10 _FF0000" ) },
            { 1, new("1  _FF0000" ) },
            { 15, new("15 _804040" ) },
            { 13, new("13 _A65353" ) },
            { 11, new("11 _FF8080" ) },
            { 21, new("21 _FF9F80" ) },
            { 26, new("26 _4D1300" ) },
            { 22, new("22 _A62900" ) },
            { 24, new("24 _802000" ) },
            { 25, new("25 _805040" ) },
            { 20, new("20 _FF4000" ) },
            { 23, new("23 _A66853" ) },
            { 27, new("27 _4D3026" ) },
            { 28, new("28 _260A00" ) },
            { 29, new("29 _261813" ) },
            { 37, new("37 _4D3926" ) },
            { 36, new("36 _4D2600" ) },
            { 33, new("33 _A67C53" ) },
            { 31, new("31 _FFBF80" ) },
            { 38, new("38 _261300" ) },
            { 34, new("34 _804000" ) },
            { 32, new("32 _A65300" ) },
            { 35, new("35 _806040" ) },
            { 30, new("30 _FF8000" ) },
            { 39, new("39 _261D13" ) },
            { 49, new("49 _262113" ) },
            { 46, new("46 _4D3900" ) },
            { 47, new("47 _4D4326" ) },
            { 42, new("42 _A67C00" ) },
            { 43, new("43 _A69153" ) },
            { 41, new("41 _FFDF80" ) },
            { 40, new("40 _FFBF00" ) },
            { 44, new("44 _806000" ) },
            { 45, new("45 _807040" ) },
            { 48, new("48 _261D00" ) },
            { 58, new("58 _262600" ) },
            { 59, new("59 _262613" ) },
            { 56, new("56 _4D4D00" ) },
            { 57, new("57 _4D4D26" ) },
            { 54, new("54 _808000" ) },
            { 55, new("55 _808040" ) },
            { 52, new("52 _A6A600" ) },
            { 53, new("53 _A6A653" ) },
            { 50, new("50 _FFFF00" ) },
            { 2, new("2  _FFFF00" ) },
            { 51, new("51 _FFFF80" ) },
            { 68, new("68 _1D2600" ) },
            { 64, new("64 _608000" ) },
            { 65, new("65 _708040" ) },
            { 60, new("60 _BFFF00" ) },
            { 61, new("61 _DFFF80" ) },
            { 62, new("62 _7CA600" ) },
            { 63, new("63 _91A653" ) },
            { 67, new("67 _434D26" ) },
            { 66, new("66 _394D00" ) },
            { 69, new("69 _212613" ) },
            { 79, new("79 _1D2613" ) },
            { 70, new("70 _80FF00" ) },
            { 78, new("78 _132600" ) },
            { 74, new("74 _408000" ) },
            { 75, new("75 _608040" ) },
            { 72, new("72 _53A600" ) },
            { 71, new("71 _BFFF80" ) },
            { 73, new("73 _7CA653" ) },
            { 76, new("76 _264D00" ) },
            { 77, new("77 _394D26" ) },
            { 88, new("88 _0A2600" ) },
            { 89, new("89 _182613" ) },
            { 87, new("87 _304D26" ) },
            { 83, new("83 _68A653" ) },
            { 80, new("80 _40FF00" ) },
            { 84, new("84 _208000" ) },
            { 85, new("85 _508040" ) },
            { 82, new("82 _29A600" ) },
            { 86, new("86 _134D00" ) },
            { 81, new("81 _9FFF80" ) },
            { 98, new("98 _002600" ) },
            { 99, new("99 _132613" ) },
            { 96, new("96 _004D00" ) },
            { 97, new("97 _264D26" ) },
            { 94, new("94 _008000" ) },
            { 92, new("92 _00A600" ) },
            { 95, new("95 _408040" ) },
            { 93, new("93 _53A653" ) },
            { 90, new("90 _00FF00" ) },
            { 3, new("3  _00FF00" ) },
            { 91, new("91 _80FF80" ) },
            { 101, new("101_80FF9F" ) },
            { 106, new("106_004D13" ) },
            { 102, new("102_00A629" ) },
            { 104, new("104_008020" ) },
            { 105, new("105_408050" ) },
            { 100, new("100_00FF40" ) },
            { 103, new("103_53A668" ) },
            { 107, new("107_264D30" ) },
            { 108, new("108_00260A" ) },
            { 109, new("109_132618" ) },
            { 117, new("117_264D39" ) },
            { 116, new("116_004D26" ) },
            { 113, new("113_53A67C" ) },
            { 111, new("111_80FFBF" ) },
            { 118, new("118_002613" ) },
            { 114, new("114_008040" ) },
            { 115, new("115_408060" ) },
            { 112, new("112_00A653" ) },
            { 110, new("110_00FF80" ) },
            { 119, new("119_13261D" ) },
            { 129, new("129_132621" ) },
            { 126, new("126_004D39" ) },
            { 127, new("127_264D43" ) },
            { 122, new("122_00A67C" ) },
            { 123, new("123_53A691" ) },
            { 121, new("121_80FFDF" ) },
            { 120, new("120_00FFBF" ) },
            { 124, new("124_008060" ) },
            { 125, new("125_408070" ) },
            { 128, new("128_00261D" ) },
            { 138, new("138_002626" ) },
            { 139, new("139_132626" ) },
            { 136, new("136_004D4D" ) },
            { 137, new("137_264D4D" ) },
            { 134, new("134_008080" ) },
            { 135, new("135_408080" ) },
            { 132, new("132_00A6A6" ) },
            { 133, new("133_53A6A6" ) },
            { 4, new("4  _00FFFF" ) },
            { 130, new("130_00FFFF" ) },
            { 131, new("131_80FFFF" ) },
            { 148, new("148_001D26" ) },
            { 144, new("144_006080" ) },
            { 145, new("145_407080" ) },
            { 140, new("140_00BFFF" ) },
            { 141, new("141_80DFFF" ) },
            { 142, new("142_007CA6" ) },
            { 143, new("143_5391A6" ) },
            { 147, new("147_26434D" ) },
            { 146, new("146_00394D" ) },
            { 149, new("149_132126" ) },
            { 159, new("159_131D26" ) },
            { 150, new("150_0080FF" ) },
            { 158, new("158_001326" ) },
            { 154, new("154_004080" ) },
            { 152, new("152_0053A6" ) },
            { 155, new("155_406080" ) },
            { 151, new("151_80BFFF" ) },
            { 153, new("153_537CA6" ) },
            { 156, new("156_00264D" ) },
            { 157, new("157_26394D" ) },
            { 168, new("168_000A26" ) },
            { 169, new("169_131826" ) },
            { 167, new("167_26304D" ) },
            { 163, new("163_5368A6" ) },
            { 160, new("160_0040FF" ) },
            { 164, new("164_002080" ) },
            { 165, new("165_405080" ) },
            { 162, new("162_0029A6" ) },
            { 166, new("166_00134D" ) },
            { 161, new("161_809FFF" ) },
            { 178, new("178_000026" ) },
            { 176, new("176_00004D" ) },
            { 174, new("174_000080" ) },
            { 172, new("172_0000A6" ) },
            { 179, new("179_131326" ) },
            { 170, new("170_0000FF" ) },
            { 5, new("5  _0000FF" ) },
            { 177, new("177_26264D" ) },
            { 175, new("175_404080" ) },
            { 173, new("173_5353A6" ) },
            { 171, new("171_8080FF" ) },
            { 181, new("181_9F80FF" ) },
            { 186, new("186_13004D" ) },
            { 182, new("182_2900A6" ) },
            { 184, new("184_200080" ) },
            { 185, new("185_504080" ) },
            { 180, new("180_4000FF" ) },
            { 183, new("183_6853A6" ) },
            { 187, new("187_30264D" ) },
            { 188, new("188_0A0026" ) },
            { 189, new("189_181326" ) },
            { 197, new("197_39264D" ) },
            { 196, new("196_26004D" ) },
            { 193, new("193_7C53A6" ) },
            { 191, new("191_BF80FF" ) },
            { 198, new("198_130026" ) },
            { 194, new("194_400080" ) },
            { 192, new("192_5300A6" ) },
            { 195, new("195_604080" ) },
            { 190, new("190_8000FF" ) },
            { 199, new("199_1D1326" ) },
            { 209, new("209_211326" ) },
            { 206, new("206_39004D" ) },
            { 207, new("207_43264D" ) },
            { 202, new("202_7C00A6" ) },
            { 203, new("203_9153A6" ) },
            { 201, new("201_DF80FF" ) },
            { 200, new("200_BF00FF" ) },
            { 204, new("204_600080" ) },
            { 205, new("205_704080" ) },
            { 208, new("208_1D0026" ) },
            { 218, new("218_260026" ) },
            { 219, new("219_261326" ) },
            { 216, new("216_4D004D" ) },
            { 214, new("214_800080" ) },
            { 217, new("217_4D264D" ) },
            { 212, new("212_A600A6" ) },
            { 215, new("215_804080" ) },
            { 210, new("210_FF00FF" ) },
            { 6, new("6  _FF00FF" ) },
            { 213, new("213_A653A6" ) },
            { 211, new("211_FF80FF" ) },
            { 228, new("228_26001D" ) },
            { 224, new("224_800060" ) },
            { 225, new("225_804070" ) },
            { 220, new("220_FF00BF" ) },
            { 221, new("221_FF80DF" ) },
            { 222, new("222_A6007C" ) },
            { 223, new("223_A65391" ) },
            { 227, new("227_4D2643" ) },
            { 226, new("226_4D0039" ) },
            { 229, new("229_261321" ) },
            { 239, new("239_26131D" ) },
            { 230, new("230_FF0080" ) },
            { 238, new("238_260013" ) },
            { 234, new("234_800040"/* #800040 */ ) },
            { 232, new("232_A60053"/* #A60053 */ ) },
            { 235, new("235_804060"/* #804060 */ ) },
            { 231, new("231_FF80BF"/* #FF80BF */ ) },
            { 233, new("233_A6537C"/* #A6537C */ ) },
            { 236, new("236_4D0026"/* #4D0026 */ ) },
            { 237, new("237_4D2639"/* #4D2639 */ ) }
        };

        /// <summary>
        /// Reports the number of entries in the shared static table, which is the same for every
        /// instance.
        /// </summary>
        public int Count => colors.Count;

        /// <summary>
        /// The dictionary lookup throws KeyNotFoundException for a missing index before the
        /// null-conditional is reached; the ?. only guards a null Pair, which the table never
        /// holds.
        /// </summary>
        public ColorIndex this[byte b] => colors[b]?.Color;

        /// <summary>
        /// Static initializers run in textual order, so the table above already exists when this
        /// instance is created; further instances add no state of their own.
        /// </summary>
        private static ColorManager _instance { get; } = new ColorManager();
        public static ColorManager Instance => _instance;

        /// <summary>
        /// Returns the cached brush for the index and creates it on the first request, so repeated
        /// calls with the same index give back the same Brush object.
        /// </summary>
        public Brush GetBrush(byte index)
        {
            var c = colors[index];

            // The cached brush is shared by all callers, so any change a caller makes to it shows
            // wherever that index is displayed.
            if (c.Brush == null)
                c.Brush = CreateBrush(index);

            return c.Brush;
        }
        /// <summary>
        /// Builds the brush for one index; it reads the color through the shared instance's indexer
        /// and therefore from the same static table.
        /// </summary>
        private static Brush CreateBrush(byte colorIndex)
        {
            // The color is fetched for every index but used only by the solid-brush branch; an
            // index with no entry throws here, before the switch.
            var color = ColorManager.Instance[colorIndex];

            switch (colorIndex)
            {
                // Index 7 gets a fixed gradient instead of its table color: black at offset 0,
                // gray 141,141,141 at 0.564 and white at 0.591. With WPF's default diagonal from
                // the top-left to the bottom-right corner, the swatch shows dark shading that
                // turns sharply to white just past the middle.
                case 7:
                    return new LinearGradientBrush
                    {
                        GradientStops =
                {
                    new GradientStop(System.Windows.Media.Colors.Black, 0),
                    new GradientStop(System.Windows.Media.Color.FromRgb(141, 141, 141), 0.564),
                    new GradientStop(System.Windows.Media.Colors.White, 0.591)
                }
                    };

                // Indices 0 and 255 share one look: white everywhere except a thin red band
                // between offsets 0.49 and 0.51. Along the default diagonal axis this draws a
                // narrow red diagonal line through the center of the swatch.
                case 0:
                case 255:
                    return new LinearGradientBrush
                    {
                        GradientStops =
                {
                    new GradientStop(System.Windows.Media.Colors.White, 0.49),
                    new GradientStop(System.Windows.Media.Colors.Red, 0.5),
                    new GradientStop(System.Windows.Media.Colors.White, 0.51),
                }
                    };


                // Every other index gets a solid brush of the color parsed from its table string.
                default:
                    return new SolidColorBrush(color.Color);
            }
        }

        /// <summary>
        /// Private holder that pairs a parsed color with its brush cache; the Brush setter lets
        /// GetBrush fill the cache in place.
        /// </summary>
        private class Pair
        {
            /// <summary>
            /// Wraps a ColorIndex that already exists, with no parsing.
            /// </summary>
            public Pair(ColorIndex c)
            {
                Color = c;
            }

            /// <summary>
            /// Delegates parsing of the table string entirely to ColorIndex.
            /// </summary>
            public Pair(string index_rgb)
            {
                Color = new ColorIndex(index_rgb);
            }

            public ColorIndex Color { get; }
            /// <summary>
            /// Stays null until GetBrush first asks for this index, then keeps that brush for all
            /// later requests.
            /// </summary>
            public Brush Brush { get; set; }
        }
    }
}
