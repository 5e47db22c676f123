/*
 * Two user-scoped settings stores, each reached through a shared Default instance. Every property
 * reads and writes the base class's indexer under its own name, and its DefaultSettingValue
 * applies until a user value is saved.
 */
using System.Configuration;

namespace SewageCommands.Properties
{
    /// <summary>
    /// User settings of the shaft dialog: the chosen tab and, per block role, its attribute list
    /// as JSON (DataStore reads and writes these strings by their property names).
    /// </summary>
    internal sealed class CreateShaftSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns the same instance marked for synchronized access, which is why the
        /// cast back succeeds.
        /// </summary>
        public static CreateShaftSettings Default { get; } = (CreateShaftSettings)Synchronized(new CreateShaftSettings());

        /// <summary>
        /// The property name is the stored key through nameof, so renaming a property orphans the
        /// value saved under the old name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int SelectedTab { get => (int)this[nameof(SelectedTab)]; set => this[nameof(SelectedTab)] = value; }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ShaftCover_cache { get => (string)this[nameof(ShaftCover_cache)]; set => this[nameof(ShaftCover_cache)] = value; }
        [UserScopedSetting, DefaultSettingValue("")]
        public string SMPShaft_cache { get => (string)this[nameof(SMPShaft_cache)]; set => this[nameof(SMPShaft_cache)] = value; }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Shaft_cache { get => (string)this[nameof(Shaft_cache)]; set => this[nameof(Shaft_cache)] = value; }
        [UserScopedSetting, DefaultSettingValue("")]
        public string PipeIn_cache { get => (string)this[nameof(PipeIn_cache)]; set => this[nameof(PipeIn_cache)] = value; }
        [UserScopedSetting, DefaultSettingValue("")]
        public string PipeOut_cache { get => (string)this[nameof(PipeOut_cache)]; set => this[nameof(PipeOut_cache)] = value; }
        [UserScopedSetting, DefaultSettingValue("")]
        public string Bauwerk_cache { get => (string)this[nameof(Bauwerk_cache)]; set => this[nameof(Bauwerk_cache)] = value; }
    }

    /// <summary>User settings of the shaft rename window: name parts (JSON), step and padding.</summary>
    internal sealed class RenameSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized like CreateShaftSettings.Default, so both classes are used the same way.
        /// </summary>
        public static RenameSettings Default { get; } = (RenameSettings)Synchronized(new RenameSettings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string NamePartsOrdered { get => (string)this[nameof(NamePartsOrdered)]; set => this[nameof(NamePartsOrdered)] = value; }
        /// <summary>
        /// Defaults are a step of 1, three digits and padding off.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1")]
        public int Step { get => (int)this[nameof(Step)]; set => this[nameof(Step)] = value; }
        [UserScopedSetting, DefaultSettingValue("3")]
        public int NumberOfDigits { get => (int)this[nameof(NumberOfDigits)]; set => this[nameof(NumberOfDigits)] = value; }
        [UserScopedSetting, DefaultSettingValue("false")]
        public bool UsePadding { get => (bool)this[nameof(UsePadding)]; set => this[nameof(UsePadding)] = value; }
    }
}
