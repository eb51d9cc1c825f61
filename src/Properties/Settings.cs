/*
 * Gives the generated Settings class a public parameterless constructor and two empty handlers;
 * nothing here subscribes them.
 */
namespace SmartPrep.Properties {

    internal sealed partial class Settings {

        public Settings() {
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
    }
}
