namespace ALVENEX.UI.Documenting.Test.Methods { class ZZDummy {} }
