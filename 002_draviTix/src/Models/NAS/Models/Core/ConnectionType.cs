namespace _draviTix.Models.NAS.Models.Core
{
    /// <summary>
    /// Тип связи узлов в сети 
    ///</summary>
    public enum ConnectionType
    {
        /// <summary>
        /// First member, so it is the enum's default value, 0, when a link kind is not set.
        /// </summary>
        unknown,
        /// <summary> Курсор указывает на объект</summary>
        zeigtAuf,
        /// <summary> "адрес связан со зданием"</summary>
        istGebucht,
        /// <summary> Литерное здание указывает на все буквенные</summary>
        dientZurDarstellungVon,
        /// <summary>Линии указывают на точку отсчета</summary>
        hatAuch,
        /// <summary>Точка отсчета указывает на линии</summary>
        hat,
        /// <summary>Линия/Площадь указывают на границу</summary>
        istTeilVon
    }
}
