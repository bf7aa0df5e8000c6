using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GhostScript
{
    /// <summary>
    /// Conversion PDF -> PDF/A-1b par l'API C de Ghostscript (gsapi_*).
    /// Sous Windows la DLL est gsdll64.dll ; sous Mono, GynDMP.dll.config la fait correspondre à libgs.so.10.
    /// </summary>
    public class GhostScriptHelper
    {
        private const string GS_DLL = "gsdll64.dll";
        private const int gs_error_Quit = -101;

        [DllImport(GS_DLL)]
        private static extern int gsapi_new_instance(out IntPtr pinstance, IntPtr caller_handle);

        [DllImport(GS_DLL)]
        private static extern int gsapi_init_with_args(IntPtr instance, int argc, string[] argv);

        [DllImport(GS_DLL)]
        private static extern int gsapi_exit(IntPtr instance);

        [DllImport(GS_DLL)]
        private static extern void gsapi_delete_instance(IntPtr instance);

        private string ghostscriptPath;

        /// <param name="ghostscriptPath">dossier d'installation de Ghostscript (ses ressources y sont cherchées)</param>
        public GhostScriptHelper(string ghostscriptPath)
        {
            this.ghostscriptPath = ghostscriptPath;
        }

        /// <summary>
        /// Convertit inputFile en PDF/A-1b dans outputFile. En cas d'échec, outputFile n'existe pas.
        /// </summary>
        public void ToPDFA1(string inputFile, string outputFile)
        {
            string[] args = new string[] {
                "gs",
                "-I" + ghostscriptPath,
                "-dPDFA=1",
                "-dPDFACompatibilityPolicy=1",
                "-dBATCH",
                "-dNOPAUSE",
                "-dQUIET",
                "-sColorConversionStrategy=RGB",
                "-sDEVICE=pdfwrite",
                "-sOutputFile=" + outputFile,
                inputFile
            };

            IntPtr instance;
            int code = gsapi_new_instance(out instance, IntPtr.Zero);
            if (code < 0)
                throw new ApplicationException("Ghostscript : création de l'instance impossible (" + code + ")");
            try
            {
                code = gsapi_init_with_args(instance, args.Length, args);
                int exitCode = gsapi_exit(instance);
                if (code == 0 || code == gs_error_Quit)
                    code = exitCode;
            }
            finally
            {
                gsapi_delete_instance(instance);
            }

            if (code < 0 && File.Exists(outputFile))
                File.Delete(outputFile);
        }
    }
}
