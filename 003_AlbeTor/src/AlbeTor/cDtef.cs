/*
 * Wraps a native payment driver, loaded by name at run time, and exposes its credit and debit
 * sales, confirmations, cancellations and other exports to COM clients. The driver-facing methods
 * call CarregaDLL, which loads the library when its handle is zero and registers the Direcao_On
 * callbacks. They then resolve one export, pass it fixed-width buffers, log the result and unload
 * the library unless bManterDLLCarregada is set. While an export runs, the driver calls the
 * Direcao_On methods, which show modal prompts through MostraForm and write the answer into the
 * driver's buffer. The static EstadoTela carries an Escape on a screen to the driver's
 * cancellation poll.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AlbeTor
{
    /// <summary>
    /// Type-level ComVisible(true) overrides the assembly-wide ComVisible(false), so COM clients
    /// can create this class through its ProgID. AutoDual also gives them a dual interface for
    /// early binding.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgIdAttribute("JallaLio.cDtef")]
    public class cDtef
    { 
        #region GLOBAL
        /// <summary>
        /// Static, so one value is shared by every instance. MostraForm sets it to null at the
        /// start of each prompt and, for some prompts, to the prompt's name.
        /// Direcao_OnSolicitaConfirmacao sets it to an empty string. form_KeyDown or a cancelled
        /// ordinary menu sets it to EscapePressed.
        /// </summary>
        private static String _estadoTela;
        public static String EstadoTela
        {
            get { return _estadoTela; }
            set { _estadoTela = value; }
        }

        #region IMPORT DLL
        /// <summary>
        /// Kernel32 entry points used to load the driver by file name, look up its exports and
        /// release it, so the library is chosen at run time through sNomeDLL rather than bound by
        /// DllImport. GetProcAddress receives the export name as an ANSI string, the only form it
        /// accepts.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "LoadLibrary")]
        public static extern IntPtr LoadLibrary(String pFilename);

        [DllImport("kernel32", EntryPoint = "FreeLibrary")]
        public static extern IntPtr FreeLibrary(IntPtr pDll);

        [DllImport("kernel32", EntryPoint = "GetProcAddress")]
        public static extern IntPtr GetProcAddress(IntPtr pDll, String pFunction);
        #endregion

        #region PROPERTIES
        public static bool CheckForIllegalCrossThreadCalls { get; set; }
        public string mask { get; set; }
        #endregion

        public int interactCount = 0;
        /// <summary>
        /// Set by the constructor when the trace file exists. Every tracecode.saveTraceLogDtef call
        /// in this class is guarded by it, so no trace is written when the file is absent.
        /// </summary>
        public bool enableTracer = false;
        private String fileName = string.Empty;

        /// <summary>
        /// Set by MostraForm when it builds the pending-transactions menu, and cleared by Load and
        /// at the start of each later MostraForm call. Direcao_OnDisplayErro checks it to leave the
        /// OK button off that screen.
        /// </summary>
        public bool bTelaTransacoesPendentes;
        public bool bPDVOperadorCancelaOperacao;
        public bool bCancelada;
        public DialogResult dialogResult;
        /// <summary>
        /// These are fields rather than locals because Direcao_OnSolicitaConfirmacao keeps
        /// MostraForm's result and answer here. The other callbacks declare locals of the same
        /// names, which hide them.
        /// </summary>
        public int iResultado;
        public string sResposta;

        /// <summary>
        /// Delegates bound to driver exports. The wrapper methods resolve theirs again right before
        /// calling, and CarregaDLL rebinds gFinaliza and three others on every load. A pointer
        /// taken from an earlier load is no longer valid once DescarregaDLL has freed the library.
        /// </summary>
        private _TransacaoConsultaParcelas dllTransacaoConsultaParcelas;
        private _ObtemComprovanteTransacao dllObtemComprovanteTransacao;
        private _IdentificacaoAutomacaoComercial dllIdentificacaoAutomacaoComercial;

        /// <summary>
        /// Normal GCHandles on the callback delegates, allocated in CarregaDLL and freed in the
        /// finalizer. The driver keeps only raw function pointers, which do not keep a delegate
        /// alive. Without another reference, the garbage collector could reclaim a delegate while
        /// the driver still calls it.
        /// </summary>
        private GCHandle gcHandleProcessaMensagem;
        private GCHandle gcHandleSetaOperacaoCancelada;
        private GCHandle gcHandleOperacaoCancelada;
        private GCHandle gcHandlePreviewComprovante;
        private GCHandle gcHandleSolicitaConfirmacao;
        private GCHandle gcHandleMensagem;
        private GCHandle gcHandleDisplayErro;
        private GCHandle gcHandleDisplayTerminal;
        private GCHandle gcHandleEntraCartao;
        private GCHandle gcHandleEntraDataValidade;
        private GCHandle gcHandleEntraCodigoSeguranca;
        private GCHandle gcHandleEntraValor;
        private GCHandle gcHandleSelecionaOpcao;
        private GCHandle gcHandleEntraNumero;
        private GCHandle gcHandleEntraString;
        private GCHandle gcHandleEntraData;
        private GCHandle gcHandleMensagemAdicional;
        private GCHandle gcHandleMensagemAlerta;

        private ConfirmaCartaoCredito gConfirmaCredito;
        private FinalizaTransacao gFinaliza;
        private _ObtemLogUltimaTransacao dllObtemLogUltimaTransacao;
        private _TransacaoResumoVendas dllTransacaoResumoVendas;
        private TransacaoCartaoDebito gDebito;
        private ConfirmaCartaoDebito gConfirmaDebito;
        private TransacaoCancelamentoPagamento gTransacaoCancelamentoPagamento;
        private TransacaoCancelamentoPagamentoCompleta gTransacaoCancelamentoPagamentoCompleta;
        private TransacaoReimpressaoCupom gReimpressao;
        private TransacaoResgatePremio gTransacaoResgatePremio;
        private TransacaoCartaoCredito gCredito;
        private TransacaoEspecial dllTransacaoEspecial;
        private _TransacaoColetaCartao dllTransacaoColetaCartao;

        /// <summary>
        /// Private events used as plain delegate fields: inside the class they can be assigned and
        /// read directly. CarregaDLL stores one Direcao_On method in each before passing it to the
        /// driver.
        /// </summary>
        private event pCallBackProcessaMensagens OnProcessaMensagens;
        private event pCallBackSetaOperacaoCancelada OnSetaOperacaoCancelada;
        private event pCallBackOperacaoCancelada OnOperacaoCancelada;
        private event pCallBackPreviewComprovante OnPreviewComprovante;
        private event pCallBackSolicitaConfirmacao OnSolicitaConfirmacao;
        private event pCallBackMensagem OnMensagem;
        private event pCallBackDisplayErro OnDisplayErro;
        private event pCallBackDisplayTerminal OnDisplayTerminal;
        private event pCallBackEntraCartao OnEntraCartao;
        private event pCallBackEntraDataValidade OnEntraDataValidade;
        private event pCallBackEntraCodigoSeguranca OnEntraCodigoSeguranca;
        private event pCallBackEntraValor OnEntraValor;
        private event pCallBackSelecionaOpcao OnSelecionaOpcao;
        private event pCallBackEntraNumero OnEntraNumero;
        private event pCallBackEntraString OnEntraString;
        private event pCallBackEntraData OnEntraData;
        private event pCallBackMensagemAdicional OnMensagemAdicional;
        private event pCallBackMensagemAlerta OnMensagemAlerta;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void ConfiguraFluxoExterno();

        /// <summary>
        /// StdCall signatures of the driver's exports. A StringBuilder argument is marshalled as a
        /// character buffer that the export may write into, and it is copied back when the call
        /// returns. A byte[] is passed as a pointer to the array's own bytes, so the wrappers size
        /// both before calling.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int ConfirmaCartaoCredito(System.Text.StringBuilder NumeroControle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int ConfirmaCartaoDebito(System.Text.StringBuilder NumeroControle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int FinalizaTransacao();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoCancelamentoPagamento(System.Text.StringBuilder pNumeroControle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoCancelamentoPagamentoCompleta(System.Text.StringBuilder valorTransacao, System.Text.StringBuilder numeroCupom, System.Text.StringBuilder numeroControle, System.Text.StringBuilder permiteAlteracao, byte[] reservado);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoCartaoCredito(System.Text.StringBuilder ValorTransacao, System.Text.StringBuilder NumeroCupom, System.Text.StringBuilder NumeroControle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoCartaoDebito(System.Text.StringBuilder ValueTransaction, System.Text.StringBuilder NumberCupon, System.Text.StringBuilder NumberControl);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoEspecial(int codigoTransacao, System.Text.StringBuilder dadosDigitados);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoReimpressaoCupom();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int TransacaoResgatePremio(System.Text.StringBuilder pNumeroCupom, System.Text.StringBuilder pNumeroControle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _IdentificacaoAutomacaoComercial(System.Text.StringBuilder nomeAutomacao, System.Text.StringBuilder versaoAutomacao, System.Text.StringBuilder reservado);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ObtemComprovanteTransacao(System.Text.StringBuilder numeroControle, byte[] comprovante, byte[] comprovanteReduzido);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _ObtemLogUltimaTransacao(byte[] logUltimaTransacao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoColetaCartao(int tipoCartao, byte[] trilha1, byte[] trilha2, byte[] trilha3);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoConsultaParcelas(System.Text.StringBuilder numeroControle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int _TransacaoResumoVendas(System.Text.StringBuilder numeroControle);

        /// <summary>
        /// Contract for a handler that answers the driver's prompts without this class's forms. Its
        /// input methods return an int and pass typed data back through ref parameters.
        /// </summary>
        public interface IGerenciadorSemTelas
        {
            void DisplayTerminal(string sMensagem);
            void DisplayErro(string sMensagem);
            void Mensagem(string sMensagem);
            void Beep();
            int SolicitaConfirmacao(string sMensagem);
            int EntraCartao(string sLabel, ref string sNumeroCartao);
            int EntraDataValidade(string sLabel, ref string sDataValidade);
            int EntraData(string sLabel, ref string sDataValidade);
            int EntraCodigoSeguranca(string sLabel, ref string sEntraCodigoSeguranca, int iTamanhoMax);
            int SelecionaOpcao(string sLabel, string sOpcoes, ref int iOpcaoSelecionada);
            int EntraValor(string sLabel, ref decimal dValor, decimal dValorMinimo, decimal dValorMaximo);
            int EntraValorEspecial(string sLabel, ref decimal dValor, decimal dValorMinimo, decimal dValorMaximo, int iCasasDecimaisEntraValor);
            int EntraNumero(string sLabel, ref string sNumero, int iNumeroMinimo, int iNumeroMaximo, int iMinDigitos, int iMaxDigitos, int iDigitosExatos);
            int OperacaoCancelada();
            int SetaOperacaoCancelada(bool bCancelada);
            void ProcesaMensagens();
            int EntraString(string sLabel, ref string sString, string sTamanhoMaximo);
            int ConsultaAVS(ref string sEndereco, ref string sNumero, ref string sApto, ref string sBloco, ref string sCEP, ref string sBairro, ref string sCPF);
            int MensagemAdicional(string sMensagemAdicional);
            int DadosHistorico(string sParte1, int iTamParte1, string sParte2, int iTamParte2);
            int ImagemAdicional(int iIndiceImagem);
            int EntraCodigoBarras(string sLabel, ref string sCampo);
            int EntraCodigoBarrasLido(string sLabel, ref string sCampo);
            void MensagemAlerta(string sMensagemAlerta);
            void PreviewComprovante(string sComprovante);
            int SelecionaPlanos(int iCodigoRede, int iCodigoTransacao, int iTipoFinanciamento, int iMaximoParcelas, decimal dValorMinimoParcela, int iMaxDiasPreDatado, ref int iNumeroParcelas, ref decimal dValorTransacao, ref decimal dValorParcela, ref decimal dValorEntrada, ref string sData);
            int SelecionaPlanosEx(string sSolicitacao, ref string sRetorno);
        }
        
        /// <summary>
        /// Types of the driver's registration exports, each taking one callback. Those without
        /// UnmanagedFunctionPointer use the platform default convention, which on 32-bit Windows is
        /// the same stdcall the attributed ones declare.
        /// </summary>
        public delegate void RegPDVProcessaMensagens(pCallBackProcessaMensagens processaMensagens);

        public delegate void RegPDVSetaOperacaoCancelada(pCallBackSetaOperacaoCancelada setaOperacaoCancelada);

        public delegate void RegPDVOperacaoCancelada(pCallBackOperacaoCancelada operacaoCancelada);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVPreviewComprovante(pCallBackPreviewComprovante previewComprovante);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVSolicitaConfirmacao(pCallBackSolicitaConfirmacao solicitacaoConfirma);

        public delegate void RegPDVMensagem(pCallBackMensagem mensagem);

        public delegate void RegPDVDisplayErro(pCallBackDisplayErro displayErro);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVDisplayTerminal(pCallBackDisplayTerminal terminal);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVEntraCartao(pCallBackEntraCartao entraCartao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVEntraDataValidade(pCallBackEntraDataValidade dataValidade);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVEntraCodigoSeguranca(pCallBackEntraCodigoSeguranca codigoSeguranca);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVEntraValor(pCallBackEntraValor entraValor);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVSelecionaOpcao(pCallBackSelecionaOpcao selecionaOpcao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVEntraNumero(pCallBackEntraNumero entraNumero);

        public delegate void RegPDVEntraString(pCallBackEntraString entraString);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVEntraData(pCallBackEntraData entraData);

        public delegate void RegPDVMensagemAdicional(pCallBackMensagemAdicional mensagemAdicional);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RegPDVMensagemAlerta(pCallBackMensagemAlerta mensagemAlerta);

        /// <summary>
        /// Types of the callbacks the driver invokes during a transaction. Text from the driver
        /// arrives as StringBuilder. Output arguments such as pCartao or pValor are the driver's
        /// buffers: the Direcao_On methods clear and refill them, and their contents are copied
        /// back when the callback returns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void pCallBackProcessaMensagens();

        public delegate int pCallBackSolicitaConfirmacao(System.Text.StringBuilder pMensagem);
        
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int pCallBackSetaOperacaoCancelada(bool bCancelada);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int pCallBackOperacaoCancelada();

        public delegate void pCallBackPreviewComprovante(System.Text.StringBuilder oComprovante);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void pCallBackMensagem(System.Text.StringBuilder pMensagem);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void pCallBackDisplayErro(System.Text.StringBuilder pMensagem);

        public delegate void pCallBackDisplayTerminal(System.Text.StringBuilder pMensagem);
        
        public delegate int pCallBackEntraCartao(System.Text.StringBuilder pLabel, System.Text.StringBuilder pCartao);

        public delegate int pCallBackEntraDataValidade(System.Text.StringBuilder pLabel, System.Text.StringBuilder pDataValidade);

        public delegate int pCallBackEntraCodigoSeguranca(System.Text.StringBuilder pLabel, System.Text.StringBuilder pEntraCodigoSeguranca, int iTamanhoMax);

        public delegate int pCallBackEntraValor(System.Text.StringBuilder pLabel, System.Text.StringBuilder pValor, System.Text.StringBuilder pValorMinimo, System.Text.StringBuilder pValorMaximo);

        /// <summary>
        /// The selected option travels through a raw pointer to the driver's 32-bit integer, which
        /// Direcao_OnSelecionaOpcao writes with Marshal.WriteInt32.
        /// </summary>
        public delegate int pCallBackSelecionaOpcao(System.Text.StringBuilder pLabel, System.Text.StringBuilder pOpcoes, IntPtr iOpcaoSelecionada);

        public delegate int pCallBackEntraNumero(System.Text.StringBuilder pLabel, System.Text.StringBuilder pNumero, System.Text.StringBuilder pNumeroMinimo, System.Text.StringBuilder pNumeroMaximo, Int32 iMininoDigitos, Int32 iMaximoDigitos, Int32 iDigitosExatos);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int pCallBackEntraString(System.Text.StringBuilder pLabel, System.Text.StringBuilder pString, System.Text.StringBuilder pTamanhoMaximo);

        public delegate int pCallBackEntraData(System.Text.StringBuilder pLabel, System.Text.StringBuilder pDataValidade);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int pCallBackMensagemAdicional(System.Text.StringBuilder pMensagemAdicional);

        public delegate void pCallBackMensagemAlerta(System.Text.StringBuilder pMensagemAlerta);

        /// <summary>
        /// Frees the callback handles when the garbage collector finalizes the instance.
        /// IsAllocated skips any kind that CarregaDLL never allocated, for example after
        /// LoadLibrary failed, because freeing an unallocated GCHandle throws
        /// InvalidOperationException.
        /// </summary>
        ~cDtef()
        {
            if (gcHandleDisplayTerminal.IsAllocated)
            {
                gcHandleDisplayTerminal.Free();
            }

            if (gcHandleDisplayErro.IsAllocated) 
            {
                gcHandleDisplayErro.Free();
            }

            if (gcHandleMensagem.IsAllocated) 
            {
                gcHandleMensagem.Free();
            }

            if (gcHandleSolicitaConfirmacao.IsAllocated) 
            {
                gcHandleSolicitaConfirmacao.Free();
            }

            if (gcHandleEntraCartao.IsAllocated) 
            {
                gcHandleEntraCartao.Free();
            }

            if (gcHandleEntraDataValidade.IsAllocated) 
            {
                gcHandleEntraDataValidade.Free();
            }

            if (gcHandleEntraData.IsAllocated)
            {
                gcHandleEntraData.Free();
            }

            if (gcHandleEntraCodigoSeguranca.IsAllocated) 
            {
                gcHandleEntraCodigoSeguranca.Free();
            }

            if (gcHandleSelecionaOpcao.IsAllocated) 
            {
                gcHandleSelecionaOpcao.Free();
            }

            if (gcHandleEntraValor.IsAllocated) 
            {
                gcHandleEntraValor.Free();
            }

            if (gcHandleEntraNumero.IsAllocated) 
            {
                gcHandleEntraNumero.Free();
            }

            if (gcHandleOperacaoCancelada.IsAllocated) 
            {
                gcHandleOperacaoCancelada.Free();
            }

            if (gcHandleSetaOperacaoCancelada.IsAllocated)
            {
                gcHandleSetaOperacaoCancelada.Free();
            }

            if (gcHandleProcessaMensagem.IsAllocated)	
            {
                gcHandleProcessaMensagem.Free();
            }

            if (gcHandleEntraString.IsAllocated)	
            {
                gcHandleEntraString.Free();
            }

            if (gcHandleMensagemAdicional.IsAllocated)
            {
                gcHandleMensagemAdicional.Free();
            }

            if (gcHandleMensagemAlerta.IsAllocated)
            {
                gcHandleMensagemAlerta.Free();
            }
            
            if (gcHandlePreviewComprovante.IsAllocated)	
            {
                gcHandlePreviewComprovante.Free();
            }
        }

        private void CallBackPDVDisplayTerminal(System.Text.StringBuilder mensagem)
        {
            oGerenciadorSemTelas.DisplayTerminal(mensagem.ToString());
        }

        public void CallBackPDVDisplayErro(System.Text.StringBuilder mensagem)
        {
            oGerenciadorSemTelas.DisplayErro(mensagem.ToString());
        }

        private void CallBackPDVMensagem(System.Text.StringBuilder mensagem)
        {
            oGerenciadorSemTelas.Mensagem(mensagem.ToString());
        }

        private int CallBackPDVMensagemAdicional(System.Text.StringBuilder mensagemAdicional)
        {
            return oGerenciadorSemTelas.MensagemAdicional(mensagemAdicional.ToString());
        }

        private void CallBackPDVBeep()
        {
            oGerenciadorSemTelas.Beep();
        }
        #endregion

        #region VARIABLES
        //Strings out
        public string str = string.Empty;
        /// <summary>
        /// Shown as the NSU in the CancelarTransacao log entries. Nothing in this class assigns it,
        /// so it carries whatever a caller set.
        /// </summary>
        public string lastNsu = string.Empty;
        /// <summary>
        /// Cancellation summary saved by Direcao_OnDisplayTerminal from a message containing VALOR
        /// A CANC. Direcao_OnSolicitaConfirmacao and the EntraResumo screen of MostraForm read it,
        /// and MostraForm reformats it in place.
        /// </summary>
        public string sDadosCanc = string.Empty;
        public string sMensagem = string.Empty;
        public string strMessageBox = string.Empty;
        private LogFile logJallaLio = new LogFile();
        private TraceCode tracecode = new TraceCode();
        /// <summary>
        /// The form on screen or last shown. Load and MostraForm replace it with a new instance, so
        /// callbacks and key handlers act on whichever form was built last.
        /// </summary>
        public FormDTEF oForm = new FormDTEF();
        /// <summary>
        /// Maps option number to caption. Direcao_OnSelecionaOpcao rebuilds it before each menu,
        /// and MostraForm turns each entry into one button. A repeated number makes Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<int, string> menuOptions = new Dictionary<int, string>(); 
        /// <summary>
        /// One bitmap copy of the logo, passed to every form built with CreateDynamicForm in this
        /// class.
        /// </summary>
        private Image imagem = new Bitmap(global::AlbeTor.Properties.Resources.LOGO_BELTARO);
        private Button btnNext = new Button();
        private Button btnHome = new Button();

        /// <summary>
        /// MostraForm replaces these with fresh boxes for each prompt and reads the answer from the
        /// one it placed on the form. tbCampo is used for card, security code, number and amount;
        /// txtCampo for the other prompts.
        /// </summary>
        public MaskedTextBox txtCampo = new MaskedTextBox();
        public TextBox tbCampo = new TextBox();
        public Label lblDescricao = new Label();
        public Label lblDescricaoOriginal = new Label();
        public Label lblDescricaoRodape = new Label();
        public Label lblConteudo = new Label();
        public Label lblDllversion = new Label();

        private Button btnTipoFin1 = new Button();
        private Button btnTipoFin2 = new Button();
        private Button btnTipoFin3 = new Button();
        private Button btnTipoFin4 = new Button();
        private Button btnTipoFin5 = new Button();
        private Button btnTipoFin6 = new Button();
        private Button btnTipoFin7 = new Button();
        private Button btnTipoFin8 = new Button();

        public DataGridView dgDataGridView = new DataGridView();
        public DataGridView dgDataGridView2 = new DataGridView();

        public Panel pnPanel = new Panel();

        cCreateDynamicObjects createObj = new cCreateDynamicObjects();
        cCreateDynamicObjects createObjMensagem = new cCreateDynamicObjects();
        string NumeroControle = string.Empty;

        /// <summary>
        /// Tracing depends only on whether a trace file exists at a fixed path, checked once here.
        /// Creating the file later does not enable tracing for this instance.
        /// </summary>
        public cDtef()
        {
            fileName = @"C:\temp\JallaLioTraceLog.bin";

            if (System.IO.File.Exists(fileName))
            {
                enableTracer = true;
            }            
            
            gDllHandle = IntPtr.Zero;
            bSemTelas = true;
            bManterDLLCarregada = false;                        
            sNomeDLL = "DPOSDRV.DLL";
        }
        #endregion

        #region PDVSemTelas
        /// <summary>
        /// Module handle from LoadLibrary. IntPtr.Zero means not loaded: CarregaDLL tests for it
        /// before loading, and DescarregaDLL restores it after freeing.
        /// </summary>
        private IntPtr gDllHandle;
        private IGerenciadorSemTelas oGerenciadorSemTelas = null;
        private bool bSemTelas = true;
        /// <summary>
        /// When false, the driver-facing methods call DescarregaDLL after their export returns. The
        /// next call then loads the library and registers the callbacks again.
        /// </summary>
        private bool bManterDLLCarregada = false;
        /// <summary>
        /// Passed to LoadLibrary unchanged. A bare name is located through the Windows DLL search
        /// order, while a full path loads that exact file.
        /// </summary>
        private string sNomeDLL = "DPOSDRV.DLL";
        

        /// <summary>
        /// bSemTelas is set only to true and has no setter, so this returns true and CarregaDLL
        /// always takes the callback registration branch.
        /// </summary>
        public bool getSemTelas()
        {
            return bSemTelas;
        }

        public bool getManterDLLCarregada() 
        {
            return bManterDLLCarregada;
        }
            
        /// <summary>
        /// Takes effect from the next driver-facing call. Setting it to false does not unload a
        /// library that is already loaded.
        /// </summary>
        public void setManterDLLCarregada(bool bManterDLLCarregada) 
        {
            this.bManterDLLCarregada = bManterDLLCarregada;
        }

        public string getNomeDLL() 
        {
            return sNomeDLL;
        }
            
        /// <summary>
        /// A new name has no effect while a library is loaded, because CarregaDLL calls LoadLibrary
        /// only when gDllHandle is zero.
        /// </summary>
        public void setNomeDLL(string sNomeDLL) 
        {
            this.sNomeDLL = sNomeDLL;
        }

        /// <summary>
        /// Frees the library and zeroes the handle so the next CarregaDLL loads it anew. Delegates
        /// resolved from the old handle must not be called afterwards. FreeLibrary's result is
        /// ignored, so this returns true even when no library was loaded.
        /// </summary>
        public bool DescarregaDLL()
        {        
            FreeLibrary(gDllHandle);
            gDllHandle = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// Looks up the export by name in the library held in gDllHandle and wraps its address in a
        /// delegate of pType. For a missing export, GetProcAddress returns IntPtr.Zero and
        /// GetDelegateForFunctionPointer throws, so callers get an exception rather than a null
        /// delegate.
        /// </summary>
        public object GetDelegateFromDLL(string pFunction, Type pType)
        {
            return Marshal.GetDelegateForFunctionPointer(GetProcAddress(gDllHandle, pFunction), pType);
        }

        /// <summary>
        /// Returns false only when LoadLibrary fails; the handle is then still zero, so the next
        /// call tries again. On false, callers return 11, their input unchanged, or empty strings.
        /// A missing registration export makes this method throw instead, through
        /// GetDelegateFromDLL.
        /// </summary>
        public bool CarregaDLL()
        {
            // Carrega dll caso ainda não tenha sido carregada
            if (gDllHandle == IntPtr.Zero)
            {
                gDllHandle = LoadLibrary(sNomeDLL);
            }

            if (gDllHandle == IntPtr.Zero)
            {
                return false;
            }
                
            // The callbacks are registered and the GCHandles allocated on every call that passes
            // this point, even when the library was already loaded. Each event is assigned its
            // handler, so it holds it once whatever the number of calls (a delegate holding it twice
            // would run every screen twice, and Mono cannot marshal it); the finalizer frees only
            // the last handle of each kind.
            if (getSemTelas())
            {
                // Each block below resolves a registration export, stores the handler in its event
                // and passes it to the driver. It then allocates a GCHandle for that delegate and
                // passes the handle's target, the same delegate object, once more.
                RegPDVProcessaMensagens setaProcessaMensagens = (RegPDVProcessaMensagens)GetDelegateFromDLL("RegPDVProcessaMensagens", typeof(RegPDVProcessaMensagens));
                OnProcessaMensagens = Direcao_OnProcessaMensagens;
                setaProcessaMensagens(OnProcessaMensagens);
                
                gcHandleProcessaMensagem = GCHandle.Alloc(OnProcessaMensagens);
                setaProcessaMensagens((pCallBackProcessaMensagens)gcHandleProcessaMensagem.Target);

                RegPDVDisplayTerminal setaDisplayTerminal = (RegPDVDisplayTerminal)GetDelegateFromDLL("RegPDVDisplayTerminal", typeof(RegPDVDisplayTerminal));
                OnDisplayTerminal = Direcao_OnDisplayTerminal;
                setaDisplayTerminal(OnDisplayTerminal);
                
                gcHandleDisplayTerminal = GCHandle.Alloc(OnDisplayTerminal);
                setaDisplayTerminal((pCallBackDisplayTerminal)gcHandleDisplayTerminal.Target);

                RegPDVMensagemAlerta setaMensagemAlerta = (RegPDVMensagemAlerta)GetDelegateFromDLL("RegPDVMensagemAlerta", typeof(RegPDVMensagemAlerta));
                OnMensagemAlerta = Direcao_OnMensagemAlerta;
                setaMensagemAlerta(OnMensagemAlerta);

                gcHandleMensagemAlerta = GCHandle.Alloc(OnMensagemAlerta);
                setaMensagemAlerta((pCallBackMensagemAlerta)gcHandleMensagemAlerta.Target);

                RegPDVSetaOperacaoCancelada setaOperacaoCancelada = (RegPDVSetaOperacaoCancelada)GetDelegateFromDLL("RegPDVSetaOperacaoCancelada", typeof(RegPDVSetaOperacaoCancelada));
                OnSetaOperacaoCancelada = Direcao_OnSetaOperacaoCancelada;
                setaOperacaoCancelada(OnSetaOperacaoCancelada);
                
                gcHandleSetaOperacaoCancelada = GCHandle.Alloc(OnSetaOperacaoCancelada);
                setaOperacaoCancelada((pCallBackSetaOperacaoCancelada)gcHandleSetaOperacaoCancelada.Target);

                RegPDVOperacaoCancelada operacaoCancelada = (RegPDVOperacaoCancelada)GetDelegateFromDLL("RegPDVOperacaoCancelada", typeof(RegPDVOperacaoCancelada));
                OnOperacaoCancelada = Direcao_OnOperacaoCancelada;
                operacaoCancelada(OnOperacaoCancelada);
                
                gcHandleOperacaoCancelada = GCHandle.Alloc(OnOperacaoCancelada);
                operacaoCancelada((pCallBackOperacaoCancelada)gcHandleOperacaoCancelada.Target);

                RegPDVPreviewComprovante setaPreviewComprovante = (RegPDVPreviewComprovante)GetDelegateFromDLL("RegPDVPreviewComprovante", typeof(RegPDVPreviewComprovante));
                OnPreviewComprovante = Direcao_OnPreviewComprovante;                
                setaPreviewComprovante(OnPreviewComprovante);

                gcHandlePreviewComprovante = GCHandle.Alloc(OnPreviewComprovante);
                setaPreviewComprovante((pCallBackPreviewComprovante)gcHandlePreviewComprovante.Target);

                RegPDVMensagemAdicional setaMensagemAdicional = (RegPDVMensagemAdicional)GetDelegateFromDLL("RegPDVMensagemAdicional", typeof(RegPDVMensagemAdicional));
                OnMensagemAdicional = Direcao_OnMensagemAdicional;
                setaMensagemAdicional(OnMensagemAdicional);
                
                gcHandleMensagemAdicional = GCHandle.Alloc(OnMensagemAdicional);
                setaMensagemAdicional((pCallBackMensagemAdicional)gcHandleMensagemAdicional.Target);

                RegPDVSolicitaConfirmacao solicitaConfirmacao = (RegPDVSolicitaConfirmacao)GetDelegateFromDLL("RegPDVSolicitaConfirmacao", typeof(RegPDVSolicitaConfirmacao));
                OnSolicitaConfirmacao = Direcao_OnSolicitaConfirmacao;
                solicitaConfirmacao(OnSolicitaConfirmacao);
                
                gcHandleSolicitaConfirmacao = GCHandle.Alloc(OnSolicitaConfirmacao);
                solicitaConfirmacao((pCallBackSolicitaConfirmacao)gcHandleSolicitaConfirmacao.Target);

                RegPDVEntraCartao setaPDVEntraCartao = (RegPDVEntraCartao)GetDelegateFromDLL("RegPDVEntraCartao", typeof(RegPDVEntraCartao));
                OnEntraCartao = Direcao_OnEntraCartao;
                setaPDVEntraCartao(OnEntraCartao);
                
                gcHandleEntraCartao = GCHandle.Alloc(OnEntraCartao);
                setaPDVEntraCartao((pCallBackEntraCartao)gcHandleEntraCartao.Target);

                RegPDVEntraDataValidade setaDataValidade = (RegPDVEntraDataValidade)GetDelegateFromDLL("RegPDVEntraDataValidade", typeof(RegPDVEntraDataValidade));
                OnEntraDataValidade = Direcao_OnEntraDataValidade;
                setaDataValidade(OnEntraDataValidade);
                
                gcHandleEntraDataValidade = GCHandle.Alloc(OnEntraDataValidade);
                setaDataValidade((pCallBackEntraDataValidade)gcHandleEntraDataValidade.Target);

                RegPDVEntraCodigoSeguranca setaCodigoSeguranca = (RegPDVEntraCodigoSeguranca)GetDelegateFromDLL("RegPDVEntraCodigoSeguranca", typeof(RegPDVEntraCodigoSeguranca));
                OnEntraCodigoSeguranca = Direcao_OnEntraCodigoSeguranca;
                setaCodigoSeguranca(OnEntraCodigoSeguranca);
                
                gcHandleEntraCodigoSeguranca = GCHandle.Alloc(OnEntraCodigoSeguranca);
                setaCodigoSeguranca((pCallBackEntraCodigoSeguranca)gcHandleEntraCodigoSeguranca.Target);

                RegPDVSelecionaOpcao setaSelecionaOpcao = (RegPDVSelecionaOpcao)GetDelegateFromDLL("RegPDVSelecionaOpcao", typeof(RegPDVSelecionaOpcao));
                OnSelecionaOpcao = Direcao_OnSelecionaOpcao;
                setaSelecionaOpcao(OnSelecionaOpcao);
                
                gcHandleSelecionaOpcao = GCHandle.Alloc(OnSelecionaOpcao);
                setaSelecionaOpcao((pCallBackSelecionaOpcao)gcHandleSelecionaOpcao.Target);

                RegPDVEntraValor entraValor = (RegPDVEntraValor)GetDelegateFromDLL("RegPDVEntraValor", typeof(RegPDVEntraValor));
                OnEntraValor = Direcao_OnEntraValor;
                entraValor(OnEntraValor);
                
                gcHandleEntraValor = GCHandle.Alloc(OnEntraValor);
                entraValor((pCallBackEntraValor)gcHandleEntraValor.Target);

                RegPDVEntraNumero entraNumero = (RegPDVEntraNumero)GetDelegateFromDLL("RegPDVEntraNumero", typeof(RegPDVEntraNumero));
                OnEntraNumero = Direcao_OnEntraNumero;
                entraNumero(OnEntraNumero);
                
                gcHandleEntraNumero = GCHandle.Alloc(OnEntraNumero);
                entraNumero((pCallBackEntraNumero)gcHandleEntraNumero.Target);

                RegPDVEntraString entraString = (RegPDVEntraString)GetDelegateFromDLL("RegPDVEntraString", typeof(RegPDVEntraString));
                OnEntraString = Direcao_OnEntraString;
                entraString(OnEntraString);
                
                gcHandleEntraString = GCHandle.Alloc(OnEntraString);
                entraString((pCallBackEntraString)gcHandleEntraString.Target);

                RegPDVEntraData entraData = (RegPDVEntraData)GetDelegateFromDLL("RegPDVEntraData", typeof(RegPDVEntraData));
                OnEntraData = Direcao_OnEntraData;
                entraData(OnEntraData);
                
                gcHandleEntraData = GCHandle.Alloc(OnEntraData);
                entraData((pCallBackEntraData)gcHandleEntraData.Target);

                RegPDVMensagem setaMensagem = (RegPDVMensagem)GetDelegateFromDLL("RegPDVMensagem", typeof(RegPDVMensagem));
                OnMensagem = Direcao_OnMensagem;
                setaMensagem(OnMensagem);
                
                gcHandleMensagem = GCHandle.Alloc(OnMensagem);
                setaMensagem((pCallBackMensagem)gcHandleMensagem.Target);

                RegPDVDisplayErro setaDisplayErro = (RegPDVDisplayErro)GetDelegateFromDLL("RegPDVDisplayErro", typeof(RegPDVDisplayErro));
                OnDisplayErro = Direcao_OnDisplayErro;
                setaDisplayErro(OnDisplayErro);
                
                gcHandleDisplayErro = GCHandle.Alloc(OnDisplayErro);
                setaDisplayErro((pCallBackDisplayErro)gcHandleDisplayErro.Target);

                // These four exports are rebound on every load, which is why FinalizarTransacao
                // can call gFinaliza without resolving it. The other wrappers resolve their own
                // export before each call.
                gFinaliza = (FinalizaTransacao)GetDelegateFromDLL("FinalizaTransacao", typeof(FinalizaTransacao));
                gTransacaoCancelamentoPagamento = (TransacaoCancelamentoPagamento)GetDelegateFromDLL("TransacaoCancelamentoPagamento", typeof(TransacaoCancelamentoPagamento));
                gTransacaoCancelamentoPagamentoCompleta = (TransacaoCancelamentoPagamentoCompleta)GetDelegateFromDLL("TransacaoCancelamentoPagamentoCompleta", typeof(TransacaoCancelamentoPagamentoCompleta));
                dllTransacaoEspecial = (TransacaoEspecial)GetDelegateFromDLL("TransacaoEspecial", typeof(TransacaoEspecial));
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the idle message form. It clears the pending-menu and cancel flags, positions
        /// the version label for the 533-by-210 layout, and hooks form_KeyDown to this form.
        /// Direcao_OnDisplayErro calls it again after an error dialog closes with anything but
        /// Cancel.
        /// </summary>
        public void Load()
        {
            bTelaTransacoesPendentes = false;
            bPDVOperadorCancelaOperacao = false;
            bCancelada = false;

            getDllVersion(1, 1);

            logJallaLio.saveLogJallaLio("", "");

            oForm = createObj.CreateDynamicForm("frmmensagem", 533, 210, imagem, "picBox1");
            lblDescricao = createObjMensagem.CreateDynamicLabel("lblDescricao", "Inciando JallaLio........", -1, 1, 533, 28, 1, 10.75f);
            
            oForm.KeyDown += form_KeyDown;
            
            // lblDllversion is one shared Label. Adding it to this form removes it from whatever
            // form held it before, since a control has a single parent.
            oForm.Controls.Add(lblDllversion);
            oForm.Controls.Add(lblDescricao);
        }

        /// <summary>
        /// Builds the version text from the file version resources of the driver and of this
        /// assembly, both read at fixed install paths, then places the shared label. tipoForm 1
        /// suits the 533-by-210 prompt forms. Any other value moves it to x 19: intLocation 1 gives
        /// y 379 for the 401-high menu, and any other value gives y 480 for the 501-high pending
        /// menu. A missing file makes GetVersionInfo throw FileNotFoundException out of Load or
        /// MostraForm.
        /// </summary>
        public Label getDllVersion(int tipoForm, int intLocation)
        {
            string sAssemblyLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\Beltaro Sistemas\\PriviNia\\JallaLio.dll";

            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(@"C:\DPOS8\Bin\DPOSDRV.dll");
            FileVersionInfo fviJallaLio = FileVersionInfo.GetVersionInfo(sAssemblyLocation);

            String sLblversionDllDrv = "DPOSDRV.dll" + fvi.FileDescription + " - " + fvi.FileVersion + " | " + fviJallaLio.FileDescription + " - " + fviJallaLio.FileVersion; 
            
            if (tipoForm == 1)
            {
                // Label Dll-Versão
                lblDllversion.Location = new Point(225, 188);
                lblDllversion.AutoSize = true;
                lblDllversion.ForeColor = Color.Black;
                lblDllversion.BackColor = Color.Transparent;
                lblDllversion.Font = new Font("Verdana", 7.75F);
                lblDllversion.FlatStyle = FlatStyle.Flat;
                lblDllversion.TextAlign = ContentAlignment.MiddleCenter;
                lblDllversion.Name = "lblDllVersion";
                lblDllversion.Text = sLblversionDllDrv;
            }
            else
            {
                // Label Dll-Versão
                if (intLocation == 1)
                {
                    lblDllversion.Location = new Point(19, 379);
                }
                else
                {
                    lblDllversion.Location = new Point(19, 480);
                }
                lblDllversion.AutoSize = true;
                lblDllversion.ForeColor = Color.Black;
                lblDllversion.BackColor = Color.Transparent;
                lblDllversion.Font = new Font("Verdana", 7.75F);
                lblDllversion.FlatStyle = FlatStyle.Flat;
                lblDllversion.TextAlign = ContentAlignment.MiddleCenter;
                lblDllversion.Name = "lblDllVersion";
                lblDllversion.Text = sLblversionDllDrv;
            }

            return lblDllversion;
        }

        public string ObtemLogUltimaTransacao(ref string sLogUltimaTransacao)
        {
            // If the library cannot be loaded, the caller's string comes back unchanged.
            if(!CarregaDLL()) 
            {
                return sLogUltimaTransacao;
            }

            // The driver writes into this array, so its size comes from the caller's text
            // left-aligned in a 257-character field. The text ab gives 257 bytes (ab and 255
            // spaces), while longer text keeps its own length. ASCII encoding turns any non-ASCII
            // character into a question mark.
            byte[] bLogUltimaTransacao = System.Text.Encoding.ASCII.GetBytes(string.Format("{0,-257}", sLogUltimaTransacao).ToCharArray());
            dllObtemLogUltimaTransacao = (_ObtemLogUltimaTransacao)GetDelegateFromDLL("ObtemLogUltimaTransacao", typeof(_ObtemLogUltimaTransacao));
            int iRetorno = dllObtemLogUltimaTransacao(bLogUltimaTransacao);
                
            if(iRetorno == 0) 
            {
                // The whole array is decoded, so on success the result is at least 257 characters
                // and keeps whatever the driver left after its text, such as padding spaces or
                // zero characters. On a non-zero status the string is returned as passed in.
                sLogUltimaTransacao = System.Text.Encoding.ASCII.GetString(bLogUltimaTransacao);

                if (enableTracer) 
                {
                    tracecode.saveTraceLogDtef("ObtemLogUltimaTransacao", iRetorno);
                }
            }

            // Unloading here means the next driver-facing call reloads the library and registers
            // every callback again in CarregaDLL.
            if(!bManterDLLCarregada) 
            {
                DescarregaDLL();
            }

            return sLogUltimaTransacao;
        }
        #endregion

        #region CALLBACKFUNCTION
        /// <summary>
        /// Answers the driver's card-number prompt. MostraForm shows the EntraCartao screen, and
        /// the letters and digits typed overwrite the driver's pCartao buffer. This happens even on
        /// Cancel, when MostraForm leaves sResposta empty, so the driver then sees an empty buffer
        /// with -1. Every other result is reported as 0.
        /// </summary>
        public int Direcao_OnEntraCartao(System.Text.StringBuilder pLabel, System.Text.StringBuilder pCartao)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraCartao", out sResposta);
            pCartao.Clear();
            pCartao.Append(sResposta);

            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnEntraCartao", iResultado);
            }

            if(iResultado == -1) 
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Same pattern as the card prompt, on a 00/00 masked box whose slash MostraForm strips, so
        /// a typed 12/34 reaches the driver as 1234. Cancel gives an empty buffer and -1.
        /// </summary>
        public int Direcao_OnEntraDataValidade(System.Text.StringBuilder pLabel, System.Text.StringBuilder pDataValidade)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraDataValidade", out sResposta);
            pDataValidade.Clear();
            pDataValidade.Append(sResposta);

            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnEntraDataValidade", iResultado);
            }

            if(iResultado == -1) 
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// On Cancel the buffer is emptied and -1 returned before tracing, so a cancelled entry
        /// leaves no trace record. MostraForm creates the box with 4 when the label is exactly
        /// DIGITE 4 ULTIMOS DIGITOS: and with 5 for any other label.
        /// </summary>
        public int Direcao_OnEntraCodigoSeguranca(System.Text.StringBuilder pLabel, System.Text.StringBuilder pEntraCodigoSeguranca, int iTamanhoMax)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraCodigoSeguranca", out sResposta);
            
            if(iResultado == -1) 
            {
                pEntraCodigoSeguranca.Clear();
                return -1;
            }

            pEntraCodigoSeguranca.Clear();
            pEntraCodigoSeguranca.Append(sResposta);
            
            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("EntraCodigoSeguranca", iResultado);
            }

            return 0;
        }

        /// <summary>
        /// The buffer receives the amount as MostraForm returns it: digits only, left-padded with
        /// zeros to 12. Typing 1, 2, 3 and 4 shows 12.34 in the box and sends 000000001234. On
        /// Cancel the buffer is emptied and -1 returned.
        /// </summary>
        public int Direcao_OnEntraValor(System.Text.StringBuilder pLabel, System.Text.StringBuilder pValor, System.Text.StringBuilder pValorMinimo, System.Text.StringBuilder pValorMaximo)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraValor", out sResposta);
            pValor.Clear();
            pValor.Append(sResposta);
            
            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("EntraValor", iResultado);
            }
            
            if(iResultado == -1) 
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Builds menuOptions from the driver's option list, shows it as a button menu and writes
        /// the chosen number through iOpcaoSelecionada. Entries are separated by the hash
        /// character. The pending-transactions list, recognised by its exact label, is keyed by
        /// position. Any other list is keyed by the number inside each entry, and its text is
        /// cleaned as traced below.
        /// </summary>
        public int Direcao_OnSelecionaOpcao(System.Text.StringBuilder pLabel, System.Text.StringBuilder pOpcoes, IntPtr iOpcaoSelecionada)
        {
            menuOptions.Clear();
            string sResposta;
            string sOpcao = "";
            int iResultado;

            if (pLabel.ToString() == "Transações pendentes no sistema:")
            {
                int n = 0;
                int m = 0;

                // Usuário seleciona a transação pendente
                foreach (string sOpcoes in pOpcoes.ToString().Split(new[] { '#' }))
                {
                    // Splitting an entry again on the hash character yields the entry itself, so
                    // pos[0] is the whole entry. The prefix made of an opening parenthesis, m, a
                    // comma and a quote is removed, along with the closing quote and parenthesis;
                    // m is the entry's 1-based position. Entry 2 written (2,"ABC") becomes ABC,
                    // while a prefix whose number differs from the position stays in place.
                    String[] pos = sOpcoes.Split(new[] { '#' });

                    m = n + 1;
                        
                        sOpcao = pos[0].Replace(@"(" + m + "," + @"""", "");
                        sOpcao = sOpcao.Replace(@"""" + ")", "");

                        menuOptions.Add(m, sOpcao);
                        n++;
                }
            }
            else
            {
                foreach (string sOpcoes in pOpcoes.ToString().Split(new[] { '#' }))
                {
                    string[] pos;
                    // Splitting on commas turns (1,"1-CREDITO") into (1 and "1-CREDITO"). The
                    // closing parenthesis is removed, then everything up to the first dash and the
                    // final closing quote are cut, leaving CREDITO. Without a dash only the last
                    // character is cut, and the leading quote goes next, so (1,"CREDITO") also
                    // yields CREDITO.
                    pos = sOpcoes.Split(new[] { ',' });
                    sOpcao = pos[1].Replace(")", "");
                    // A third part means the text held a comma. (2,"2-10,50") splits into (2,
                    // "2-10 and 50"), which are rejoined as "2-10,50" and cut to 10,50. That text
                    // is shown as R$ 10,50 further down.
                    if (pos.Length == 3)
                    {
                        sOpcao = pos[1] + "," + pos[2].Substring(0, pos[2].Length - 1);
                    }
                    // An entry with nothing after its dash leaves an empty string here, and
                    // Substring(0, 1) on the next line then throws.
                    sOpcao = sOpcao.Substring(sOpcao.IndexOf('-') + 1, (sOpcao.Length - (sOpcao.IndexOf('-') + 1) - 1));
                    if (Char.Parse(sOpcao.Substring(0, 1)) == '"')
                    {
                        sOpcao = sOpcao.Substring(1, (sOpcao.Length - 1));
                    }
                    if (pos.Length == 3)
                    {
                        sOpcao = "R$ " + sOpcao;
                    }
                    // Int32.Parse reads the number after the opening parenthesis. A repeated
                    // number makes Add throw ArgumentException, and an entry without a comma has
                    // already thrown at pos[1].
                    menuOptions.Add(Int32.Parse(pos[0].Replace("(", "")), sOpcao);
                }
           }

            iResultado = MostraForm(pLabel.ToString(), "SelecionaOpcao", out sResposta);
            // An empty answer returns -1 without writing the pointer. It comes from Cancel, or
            // from OK (Enter) pressed before any option button was clicked.
            if (string.IsNullOrEmpty(sResposta))
            {
                return -1;
            }
            else
            {
                // The answer is the button caption before its dash, for example " 3 " from 3 -
                // DEBITO. Convert.ToInt16 accepts the surrounding spaces, and the value is written
                // as the driver's 32-bit integer.
                Marshal.WriteInt32(iOpcaoSelecionada, Convert.ToInt16(sResposta));
            }

            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnSelecionaOpcao", iResultado);
            }

            if(iResultado == -1) 
            {
                return -1;
            }

            return 0;
        }
        
        /// <summary>
        /// On Cancel it returns -1 before touching pNumero, so the driver's buffer keeps what it
        /// held. MostraForm creates the box with 2 instead of 6 when the label contains NUMERO
        /// PARCELAS.
        /// </summary>
        public int Direcao_OnEntraNumero(System.Text.StringBuilder pLabel, System.Text.StringBuilder pNumero, System.Text.StringBuilder pNumeroMinimo, System.Text.StringBuilder pNumeroMaximo, int iMininoDigitos, int iMaximoDigitos, int iDigitosExatos)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraNumero", out sResposta);
            
            if(iResultado == -1) 
            {
                return -1;
            }

            pNumero.Clear();
            pNumero.Append(sResposta);
            
            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnEntraNumero", iResultado);
            }

            return 0;
        }

        /// <summary>
        /// The buffer is emptied before the result is checked, so only a confirmed entry is
        /// written; a cancelled one returns MostraForm's -1 with an empty buffer. The entry comes
        /// from txtCampo with every non-alphanumeric character removed, spaces included.
        /// </summary>
        public int Direcao_OnEntraString(System.Text.StringBuilder pLabel, System.Text.StringBuilder pString, System.Text.StringBuilder pTamanhoMaximo)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraString", out sResposta);
            pString.Clear();

            if (iResultado == 0)
            {
                pString.Append(sResposta);
                
                if (enableTracer) 
                {
                    tracecode.saveTraceLogDtef("Direcao_OnEntraString", iResultado);
                }

                return 0;
            }

            return iResultado;
        }

        /// <summary>
        /// Unlike the other prompts, the answer keeps its slashes. MostraForm returns the masked
        /// text in dd/MM/yy form, or today's date in that format when the box was left empty. The
        /// buffer is filled only when the result is 0; Cancel gives an empty buffer and -1.
        /// </summary>
        public int Direcao_OnEntraData(System.Text.StringBuilder pLabel, System.Text.StringBuilder pDataValidade)
        {
            string sResposta;
            int iResultado = MostraForm(pLabel.ToString(), "EntraData", out sResposta);

            System.Threading.Thread.Sleep(400);
            oForm.Refresh();
            oForm.Show();

            pDataValidade.Clear();

            if(iResultado == 0) 
            {
                pDataValidade.Append(sResposta);
            }

            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnEntraData", iResultado);
            }

            if(iResultado== -1) 
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Driver questions get a modal Yes/No box whose default button is No: Yes returns 0, No
        /// returns 1, and both clear EstadoTela. A YesNo box has no Cancel, so it can only end with
        /// one of the two. An empty message instead shows the saved cancellation summary through
        /// MostraForm.
        /// </summary>
        public int Direcao_OnSolicitaConfirmacao(System.Text.StringBuilder pMensagem)
        {
            if (pMensagem.ToString() != string.Empty) 
            {
                dialogResult = MessageBox.Show(pMensagem.ToString(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
                if (dialogResult == DialogResult.Yes)
                {
                    EstadoTela = "";
                    return 0;
                }
                else if (dialogResult == DialogResult.No)
                {
                    EstadoTela = "";
                    return 1;
                }
            }

            EstadoTela = "";

            if (sDadosCanc.Contains("VALOR A CANC.")) 
            {
                // MostraForm's EntraResumo screen returns -1 for the Sair button and 0 for any
                // other close. That result is kept in the iResultado field and returned below.
                iResultado = MostraForm(pMensagem.ToString(), "EntraResumo", out sResposta);
            }
        
            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnSolicitaConfirmacao", iResultado);
            }
            return iResultado;

        }

        /// <summary>
        /// Shows a terminal message on the message form without blocking. sMensagem, set earlier by
        /// Direcao_OnMensagem, and pMensagem are handled separately. A sMensagem starting with
        /// VALOR ORIGINAL is laid out in a read-only box. A non-empty pMensagem becomes the header
        /// text, and both input boxes are hidden.
        /// </summary>
        public void Direcao_OnDisplayTerminal(System.Text.StringBuilder pMensagem)
        {
            System.Threading.Thread.Sleep(100);
            oForm.Refresh();
            oForm.Controls.Add(lblDescricao);
            oForm.Show();

            CheckForIllegalCrossThreadCalls = true;
            btnHome.Enabled = true;
            btnNext.Enabled = true;
            TextBox tbMensagem = new TextBox();
            // The box is built from the first four newline-separated lines of sMensagem. Lines A,
            // B, C and D become A B, then a line break, then C D. Fewer than four lines make
            // opcoes[j] throw IndexOutOfRangeException.
            if (sMensagem.Length > 0 && sMensagem.StartsWith("VALOR ORIGINAL"))
            {
                tbMensagem.Location = new Point(16, 34);
                tbMensagem.Size = new Size(400, 79);
                tbMensagem.Font = new Font("Verdana", 10.75F, FontStyle.Bold);
                tbMensagem.Multiline = true;
                tbMensagem.Enabled = false;
                tbMensagem.Text = sMensagem;
                tbMensagem.Visible = true;

                string sOriginal = tbMensagem.Text;
                string texto = "";
                string textoAux = "";
                int j = 0;
                for (int i = 1; i <= 4; i++)
                {
                    string[] opcoes = sOriginal.Split('\n');
                    if (textoAux.Length > 0)
                    {
                        if (i != 3)
                        {
                            texto = textoAux + " " + opcoes[j];
                        }
                        else
                        {
                            texto = textoAux + Environment.NewLine + opcoes[j];
                        }
                    }
                    else
                    {
                        texto = opcoes[j];
                    }
                    textoAux = texto;
                    j++;
                }
                tbMensagem.Text = texto;
                oForm.Controls.Add(tbMensagem);
            }

            if (pMensagem.Length > 0)
            {
                if (pMensagem.ToString().Contains("VALOR A CANC."))
                {
                    // Saved for the confirmation step: Direcao_OnSolicitaConfirmacao shows the
                    // cancellation summary only while sDadosCanc contains this marker.
                    sDadosCanc = pMensagem.ToString();
                }

                oForm.Controls.Add(lblDescricao);
                // Messages starting with ERRO keep the label's current colours. All others get
                // white text on dark cyan.
                if (!pMensagem.ToString().StartsWith("ERRO"))
                {
                    lblDescricao.ForeColor = Color.White;
                    lblDescricao.BackColor = Color.DarkCyan;
                }

                // CONECTANDO PINPAD. AGUARDE... hides the Next button and clears the secondary
                // labels. INSIRA OU PASSE O CARTAO does the same and also hides Home.
                if (pMensagem.ToString() == "CONECTANDO PINPAD. AGUARDE...")
                {
                    btnNext.Visible = false;
                    lblDescricaoOriginal.Visible = false;
                    lblDescricaoOriginal.Text = "";
                    lblConteudo.Text = "";
                    lblConteudo.Visible = false;
                }

                if (pMensagem.ToString() == "INSIRA OU PASSE O CARTAO")
                {
                    lblDescricaoOriginal.Visible = false;
                    lblDescricaoOriginal.Text = "";
                    lblConteudo.Text = "";
                    lblConteudo.Visible = false;
                    btnNext.Visible = false;
                    btnHome.Visible = false;
                }

                // Text in tbMensagem means the VALOR ORIGINAL box was added above. The thread
                // sleeps four seconds with the buttons hidden before the header changes, and the
                // driver's call waits that long too, since this callback runs inside it.
                if (tbMensagem.Text.Length > 0)
                {
                    btnNext.Visible = false;
                    btnHome.Visible = false;
                    oForm.Refresh();
                    oForm.Show();
                    System.Threading.Thread.Sleep(4000);
                    CheckForIllegalCrossThreadCalls = true;
                }
                lblDescricao.Text = pMensagem.ToString();
                txtCampo.Visible = false;
                tbCampo.Visible = false;

                oForm.Refresh();
                oForm.Show();
            }

            if (enableTracer) 
            {
                tracecode.saveTraceLogDtef("Direcao_OnDisplayTerminal", 0);
            }
        }

        /// <summary>
        /// Shows a driver error modally. For a non-empty error the header turns red and shows the
        /// error in bold. Except on the pending-transactions menu, an OK button is added and
        /// lblDescricaoOriginal repeats the error. When the dialog closes with anything but Cancel,
        /// Load rebuilds the idle form.
        /// </summary>
        public void Direcao_OnDisplayErro(System.Text.StringBuilder pMensagem)
        {
            System.Threading.Thread.Sleep(200);
            oForm.Refresh();
            oForm.Show();

            CheckForIllegalCrossThreadCalls = true;

            btnHome.Visible = false;
            btnNext.Visible = false;

            lblDescricao.Font = new Font(lblDescricao.Font, FontStyle.Bold);

            // lblDescricaoOriginal starts with the header's previous text. The error replaces it
            // only when the OK button is added, so on the pending menu it still shows that
            // previous text.
            lblDescricaoOriginal = createObjMensagem.CreateDynamicLabel("lblDescricaoOriginal", lblDescricao.Text, -1, 40, 300, 40, 1, 10.75f);
            lblDescricaoOriginal.BackColor = Color.White;
            lblDescricaoOriginal.ForeColor = Color.Black;

            if (pMensagem.Length > 0)
            {
                lblDescricao.BackColor = Color.Red;

                oForm.Controls.Add(lblDescricao);
                oForm.Controls.Add(lblDescricaoOriginal);
                lblDescricao.Text = pMensagem.ToString();

                btnHome.Visible = false;
                btnNext.Visible = false;
                tbCampo.Visible = false;
                lblConteudo.Visible = false;

                if (!bTelaTransacoesPendentes)
                {
                    btnNext = createObj.CreateDynamicButton(getImage("Next_48"), "Next", "OK (Enter)", 230, 133, 167, 48);
                    btnNext.DialogResult = DialogResult.OK;
                    oForm.Controls.Add(btnNext);
                    btnNext.Visible = true;

                    lblDescricaoOriginal.Text = pMensagem.ToString();
                    lblDescricaoOriginal.Visible = true;

                    btnNext.FlatAppearance.BorderSize = 0;
                    btnNext.FlatAppearance.BorderColor = Color.White;
                    btnNext.Focus();
                }

                oForm.Refresh();
                // ShowDialog throws InvalidOperationException on a form that is already visible,
                // and the Show above made it visible, so it is hidden first.
                oForm.Visible = false;

                if (oForm.ShowDialog() != DialogResult.Cancel)
                {
                    Load();
                }
            }
        }

        /// <summary>
        /// Stores extra text for the following screens. MostraForm shows it in lblConteudo and
        /// clears it after an answered prompt, and Direcao_OnDisplayTerminal checks it for VALOR
        /// ORIGINAL.
        /// </summary>
        public void Direcao_OnMensagem(System.Text.StringBuilder pMensagem)
        {
            sMensagem = pMensagem.ToString();
        }

        /// <summary>
        /// Only changes the header text of the current form. No refresh is forced, so the text
        /// appears when the form next repaints, for example while Direcao_OnProcessaMensagens pumps
        /// messages.
        /// </summary>
        public int Direcao_OnMensagemAdicional(System.Text.StringBuilder pMensagemAdicional)
        {
            lblDescricao.Text = pMensagemAdicional.ToString();

            if (enableTracer)
            {
                tracecode.saveTraceLogDtef("Direcao_OnMensagemAdicional", 0);
            }
            return 0;
        }

        /// <summary>
        /// MessageBox.Show is modal, so the driver's call stays blocked until the operator
        /// dismisses the alert.
        /// </summary>
        public void Direcao_OnMensagemAlerta(System.Text.StringBuilder pMensagemAlerta)
        {
            MessageBox.Show(pMensagemAlerta.ToString());

            if (enableTracer)
            {
                tracecode.saveTraceLogDtef("Direcao_OnMensagemAlerta", 0);
            }
        }
        
        public void Direcao_OnPreviewComprovante(System.Text.StringBuilder oComprovante)
        {
            MessageBox.Show(@"!");
            
            if (enableTracer)
            {
                tracecode.saveTraceLogDtef("Direcao_OnPreviewComprovante", 0);
            }
        }

        public int Direcao_OnOperacaoCancelada()
        {
            // The driver polls this callback. Returning 1 reports that the operator cancelled,
            // which is signalled only when Escape set EstadoTela to "EscapePressed" through
            // form_KeyDown or a menu cancel in MostraForm. MostraForm resets EstadoTela to null on
            // every prompt.
            if (EstadoTela == "EscapePressed")
            {
                // EstadoTela is left as EscapePressed, so later polls keep reporting 1 until
                // MostraForm or Direcao_OnSolicitaConfirmacao changes it.
                bPDVOperadorCancelaOperacao = false;

                if (enableTracer)
                {
                    tracecode.saveTraceLogDtef("Direcao_OnOperacaoCancelada", 1);
                }

                return 1;
            }

            if (enableTracer)
            {
                tracecode.saveTraceLogDtef("Direcao_OnOperacaoCancelada", 0);
            }

            return 0;
        }

        public int Direcao_OnSetaOperacaoCancelada(bool bCancelada)
        {
            // The driver's value is kept in bCancelada and in bPDVOperadorCancelaOperacao.
            this.bCancelada = bCancelada;
            bPDVOperadorCancelaOperacao = bCancelada;

            if (enableTracer)
            {
                tracecode.saveTraceLogDtef("Direcao_OnSetaOperacaoCancelada", 0);
            }
            return 0;
        }

        /// <summary>
        /// The driver calls this while it works. Application.DoEvents processes pending window
        /// messages, so forms repaint and keys such as Escape reach form_KeyDown even though the
        /// driver call holds the UI thread.
        /// </summary>
        public void Direcao_OnProcessaMensagens()
        {
            Application.DoEvents();
        }
        #endregion

        #region METHODS
        #region DLL.DPOSDRV

        /// <summary>
        /// Sends the control number as six digits, so 42 becomes 000042, and the driver fills
        /// buffers of 2048 and 320 bytes. Each array is decoded whole, so on success the strings
        /// are exactly 2048 and 320 characters, zero characters included. On failure, or when the
        /// library cannot be loaded, both stay empty.
        /// </summary>
        public void ObtemComprovanteTransacao(int iNumeroControle, out string sComprovante, out string sComprovanteReduzido)
        {
            sComprovante = "";
            sComprovanteReduzido = "";

            if (!CarregaDLL())
            {
                return;
            }

            byte[] bComprovante = new byte[2048];
            byte[] bComprovanteReduzido = new byte[320];
            System.Text.StringBuilder sNumeroControle = new System.Text.StringBuilder(string.Format("{0:d6}", iNumeroControle));

            dllObtemComprovanteTransacao = (_ObtemComprovanteTransacao)GetDelegateFromDLL("ObtemComprovanteTransacao", typeof(_ObtemComprovanteTransacao));

            if (dllObtemComprovanteTransacao(sNumeroControle, bComprovante, bComprovanteReduzido) == 0)
            {
                sComprovante = System.Text.Encoding.ASCII.GetString(bComprovante);
                sComprovanteReduzido = System.Text.Encoding.ASCII.GetString(bComprovanteReduzido);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
        }

        /// <summary>
        /// Passes the caller's three strings to IdentificacaoAutomacaoComercial in fixed-width
        /// buffers and returns its status. No log or trace is written for this call.
        /// </summary>
        public int IdentificacaoAutomacaoComercial(string sNomeAutomacao, string sVersaoAutomacao, string sReservado)
        {
            if (!CarregaDLL())
            {
                return 0x0b; // DPOS_E_DRIVER_NAO_INICIALIZADO
            }

            // "{0,-20}" left-aligns and pads with spaces, so the driver gets its fixed 20, 20 and
            // 256-character fields; longer text is passed whole.
            System.Text.StringBuilder nomeAutomacao = new System.Text.StringBuilder(string.Format("{0,-20}", sNomeAutomacao));
            System.Text.StringBuilder versaoAutomacao = new System.Text.StringBuilder(string.Format("{0,-20}", sVersaoAutomacao));
            System.Text.StringBuilder reservado = new System.Text.StringBuilder(string.Format("{0,-256}", sReservado));

            dllIdentificacaoAutomacaoComercial = (_IdentificacaoAutomacaoComercial)GetDelegateFromDLL("IdentificacaoAutomacaoComercial", typeof(_IdentificacaoAutomacaoComercial));
            
            int iRetorno = dllIdentificacaoAutomacaoComercial(nomeAutomacao, versaoAutomacao, reservado);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// The TransacaoConsultaParcelas export gets a seven-character buffer to write into. The
        /// buffer is read after DescarregaDLL because the marshaller copied it into the managed
        /// StringBuilder when the call returned. It is converted only on status 0, with 0 as the
        /// default given to Conversor.ToIntDef; otherwise iNumeroControle stays 0.
        /// </summary>
        public int ConsultaParcelas(out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return 0x0b; // DPOS_E_DRIVER_NAO_INICIALIZADO
            }

            System.Text.StringBuilder sNumeroControle = new System.Text.StringBuilder("0000000");
            
            dllTransacaoConsultaParcelas = (_TransacaoConsultaParcelas)GetDelegateFromDLL("TransacaoConsultaParcelas", typeof(_TransacaoConsultaParcelas));
            
            int iRetorno = dllTransacaoConsultaParcelas(sNumeroControle);
            
            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            if (iRetorno == 0)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            return iRetorno;
        }
        #endregion

        /// <summary>
        /// Returns a fresh Bitmap copy of a resource on each call, so every button gets its own
        /// image. Any name not listed yields the False resource.
        /// </summary>
        public Image getImage(String imageName)
        {
            switch (imageName)
            {
                case "Back":
                    return new Bitmap(global::AlbeTor.Properties.Resources.Back);
                case "Back_48":
                    return new Bitmap(global::AlbeTor.Properties.Resources.Back_48);
                case "Next":
                    return new Bitmap(global::AlbeTor.Properties.Resources.Next);
                case "Next_48":
                    return new Bitmap(global::AlbeTor.Properties.Resources.Next_48);
                case "Home":
                    return new Bitmap(global::AlbeTor.Properties.Resources.Home);
                case "Home_48":
                    return new Bitmap(global::AlbeTor.Properties.Resources.Home_48);
                case "LoginButton":
                    return new Bitmap(global::AlbeTor.Properties.Resources.LoginButton);
                default:
                    return new Bitmap(global::AlbeTor.Properties.Resources.False);
            }            
        }

        #region Private Methods

        /// <summary>
        /// Recovers the option number from Button.ToString, which is the type name, ", Text: " and
        /// the caption. For the caption 3 - DEBITO, the replace leaves " 3 - DEBITO", and the part
        /// before the first dash, " 3 ", goes to FormDTEF.sOpcao. Setting DialogResult then closes
        /// the modal menu with OK.
        /// </summary>
        private void newButton_Click(object sender, EventArgs e)
        {
            String mensagem = sender.ToString().Replace("System.Windows.Forms.Button, Text:", "");

            FormDTEF.sOpcao = mensagem.Split('-')[0];

            oForm.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Copies the focused button's caption into the footer label. When the caption contains
        /// PDV, it fills dgDataGridView through InfoGrid, so moving focus between menu buttons
        /// refreshes the grid.
        /// </summary>
        private void newButton_GotFocus(object sender, EventArgs e)
        {
            string sOpcao = "";

            lblDescricaoRodape.Text = sender.ToString().Replace("System.Windows.Forms.Button, Text: ", "");

            sOpcao = lblDescricaoRodape.Text;

            if (sOpcao.Contains("PDV"))
            {
                InfoGrid(sOpcao);
            }

        }

        /// <summary>
        /// OK closes the menu. MostraForm then returns FormDTEF.sOpcao, which is still empty unless
        /// an option button was clicked.
        /// </summary>
        private void btnTipoFin7_Click(object sender, EventArgs e)
        {           
            oForm.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel makes MostraForm return -1. On ordinary menus it also sets EstadoTela to
        /// EscapePressed, but not on the pending menu.
        /// </summary>
        private void btnTipoFin8_Click(object sender, EventArgs e)
        {
            oForm.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Setting DialogResult ends a modal form with Cancel. On a form shown with Show it only
        /// stores the value, so there only the EstadoTela flag takes effect.
        /// </summary>
        private void form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)            
            {
                EstadoTela = "EscapePressed";
                oForm.DialogResult = DialogResult.Cancel; 
            }
        }

        private bool IsNumeric(int Val)
        {
            // Accepts the KeyDown key codes for the top-row digits (48-57) and the numeric keypad
            // (96-105), plus 8 (Backspace) and 46 (Delete). They are not characters: as KeyPress
            // characters, 46 is '.' and 96-105 are '`' and 'a'-'i', so tbCampo_KeyPress checks
            // its characters itself.
            return ((Val >= 48 && Val <= 57) || (Val >= 96 && Val <= 105) || Val == 8 || Val == 46);
        }

        private void txtCampo_KeyPress(object sender, KeyPressEventArgs e)
        {
            char KeyAscii = e.KeyChar;

            if (IsNumeric(KeyAscii) == false)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
                if ((KeyAscii == (char)Keys.Back || KeyAscii == Convert.ToChar(Keys.Delete)) && str.Length > 0)
                {
                    str = str.Substring(0, str.Length - 1);
                }
                else if (KeyAscii != (char)Keys.Back && KeyAscii != Convert.ToChar(Keys.Delete))
                {
                    str = str + KeyAscii.ToString();
                }

                if (str.Length == 0)
                {
                    txtCampo.Text = "";
                }
                if (str.Length == 1)
                {
                    txtCampo.Text = "0.0" + str;
                }
                else if (str.Length == 2)
                {
                    txtCampo.Text = "0." + str;
                }
                else if (str.Length > 2)
                {
                    txtCampo.Text = str.Substring(0, str.Length - 2) + "." + str.Substring(str.Length - 2);
                }
            }
        }
        private void txtCampo_KeyDown(object sender, KeyEventArgs e)
        {
            txtCampo.Text = "";
            if (IsNumeric(Convert.ToInt32(e.KeyCode)) == false)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
                {
                    if (e.KeyCode == Keys.Delete && str.Length > 0)
                    {
                        str = str.Substring(0, str.Length - 1);
                    }
                }

                if (str.Length == 0)
                {
                    txtCampo.Text = "";
                }
                if (str.Length == 1)
                {
                    txtCampo.Text = "0.0" + str;
                }
                else if (str.Length == 2)
                {
                    txtCampo.Text = "0." + str;
                }
                else if (str.Length > 2)
                {
                    txtCampo.Text = str.Substring(0, str.Length - 2) + "." + str.Substring(str.Length - 2);
                }
            }
        }

            
        /// <summary>
        /// Fills dgDataGridView from a space-separated caption by pairing tokens into rows. The
        /// first token and any lone dash reset the pairing. After that, one token becomes the name
        /// cell and the next the value cell; each is cut at its first closing parenthesis and given
        /// one back plus padding. For 1 - PDV(01) Valor(10,00) the grid gets one row: PDV(01) and
        /// Valor(10,00).
        /// </summary>
        private void InfoGrid(string textRodape)
        {
            string strNext = "";
            string strOne = "";
            string sOpcao = textRodape;

            int vValueName = 0;

            if(dgDataGridView.RowCount>0)
            {
                dgDataGridView.Rows.Clear();
            }

            foreach (string sOpcoes in sOpcao.Split(' '))
            {
                dgDataGridView.ForeColor = Color.White;
                dgDataGridView.DefaultCellStyle.BackColor = Color.DarkCyan;

                string[] valor = sOpcoes.Split(')');
                if (String.IsNullOrEmpty(strNext) || valor[0] == "-")
                {
                    strNext = ".";
                    vValueName = 1;
                }
                else if (vValueName == 1)
                {
                    if (strNext == ".")
                    {
                        strNext = valor[0];
                    }
                    else
                    {
                        // When the name starts with Data, the value cell is Hora( followed by the
                        // value token. A value starting with Bandeira is cut or padded to exactly
                        // 14 characters before its closing parenthesis.
                        if (strNext.StartsWith("Data"))
                        {
                            strOne = "Hora(" + valor[0];                            
                        }
                        else
                        {
                            strOne = valor[0];

                            if (strOne.StartsWith("Bandeira"))
                            {
                                strOne = valor[0].PadRight(14, ' ').Substring(0, 14);
                            }
                        }

                        // By operator precedence PadRight applies only to the closing parenthesis.
                        // The name gets it plus four spaces, and the value gets it plus seven
                        // spaces.
                        dgDataGridView.Rows.Add(new object[] { strNext + ")".PadRight(5, ' '), strOne + ")".PadRight(8, ' ') });             
                        strNext = ".";
                        strOne = "";
                    }                                       
                }                                               
            }

            dgDataGridView.ClearSelection();
        }

        private string optionPending(string text)
        {
            string sOption = "";
            string[] tokens = text.Split(' ');
            foreach (String option in tokens)
            {
                String[] value = option.Split(')');
                bool textOption = value[0].StartsWith("Cartão");
                bool valueOption = value[0].StartsWith("Valor");
                if (textOption)
                {
                    sOption = value[0] + ")";
                }
                if (valueOption)
                {
                    sOption = sOption + " " + value[0] + ")";
                }                             
            }

            return sOption;
        }
        #endregion
        #region private methods Global 

        private void tbCampo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Input stops once eight digits are held, so the largest amount shown is 999999.99;
            // Backspace still corrects it at that length.
            if (str.Length == 8 && e.KeyChar != (char)Keys.Back) 
            {
                e.Handled = true;
                return;
            }

            char KeyAscii = e.KeyChar;

            // Digits and Backspace only: the key codes IsNumeric takes are other characters here.
            if ((KeyAscii >= '0' && KeyAscii <= '9' || KeyAscii == (char)Keys.Back) == false)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
                if ((KeyAscii == (char)Keys.Back || KeyAscii == Convert.ToChar(Keys.Delete)) && str.Length > 0)
                {
                    str = str.Substring(0, str.Length - 1);
                }
                else if (KeyAscii != (char)Keys.Back && KeyAscii != Convert.ToChar(Keys.Delete))
                {
                    str = str + KeyAscii.ToString();
                }

                // str holds only digits, and the last two are shown as cents. For example 5 shows
                // 0.05, 56 shows 0.56 and 567 shows 5.67; a Backspace from 567 shows 0.56 again.
                if (str.Length == 0)
                {
                    tbCampo.Text = "";
                }
                if (str.Length == 1)
                {
                    tbCampo.Text = "0.0" + str;
                }
                else if (str.Length == 2)
                {
                    tbCampo.Text = "0." + str;
                }
                else if (str.Length > 2)
                {
                    tbCampo.Text = str.Substring(0, str.Length - 2) + "." + str.Substring(str.Length - 2);
                }
            }
        }
        /// <summary>
        /// Handled in KeyDown does not set SuppressKeyPress, so digits still reach
        /// tbCampo_KeyPress, which builds str. This handler adds Delete, which drops the last digit
        /// as Backspace does, then redraws the amount the same way.
        /// </summary>
        private void tbCampo_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsNumeric(Convert.ToInt32(e.KeyCode)) == false)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = true;
                {
                    if (e.KeyCode == Keys.Delete && str.Length > 0)
                    {
                        str = str.Substring(0, str.Length - 1);
                    }
                }

                if (str.Length == 0)
                {
                    tbCampo.Text = "";
                }
                if (str.Length == 1)
                {
                    tbCampo.Text = "0.0" + str;
                }
                else if (str.Length == 2)
                {
                    tbCampo.Text = "0." + str;
                }
                else if (str.Length > 2)
                {
                    tbCampo.Text = str.Substring(0, str.Length - 2) + "." + str.Substring(str.Length - 2);
                }
            }
        }
        /// <summary>
        /// Confirms by control number and logs the outcome. The 11 here equals the 0x0b the other
        /// wrappers return when the library cannot be loaded. The caller's StringBuilder goes to
        /// the driver as is, so its capacity is all the room the driver has to write.
        /// </summary>
        public int ConfirmaCredito(System.Text.StringBuilder NumeroControle)
        {
            if (!CarregaDLL())
            {
                return 11;
            }
            
            gConfirmaCredito = (ConfirmaCartaoCredito)GetDelegateFromDLL("ConfirmaCartaoCredito", typeof(ConfirmaCartaoCredito));

            int iRetorno = gConfirmaCredito(NumeroControle);

            if (iRetorno == 0)
            {
                logJallaLio.saveLogJallaLio("Transacao:ConfirmaCredito","Confirmação de operação de TEF. \r\nStatus da Transação: TEF Confirmado");                
                
                if (enableTracer)
                {
                    tracecode.saveTraceLogDtef("ConfirmaCredito",0);
                }
            }
            else
            {
                logJallaLio.saveLogJallaLio("Transacao:ConfirmaCredito", "Não foi possível efetivar a operação de TEF .\r\nStatus da Transação: TEF não Confirmado");
                
                if (enableTracer)
                {
                    tracecode.saveTraceLogDtef("ConfirmaCredito",1);
                }
            }

            if (!bManterDLLCarregada) 
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Same flow as ConfirmaCredito for the ConfirmaCartaoDebito export, without tracing.
        /// </summary>
        public int ConfirmaDebito(System.Text.StringBuilder NumeroControle)
        {
            if (!CarregaDLL())
            {
                return 11;
            }

            gConfirmaDebito = (ConfirmaCartaoDebito)GetDelegateFromDLL("ConfirmaCartaoDebito", typeof(ConfirmaCartaoDebito));

            int iRetorno = gConfirmaDebito(NumeroControle);

            if (iRetorno == 0)
            {
                logJallaLio.saveLogJallaLio("FinalizarTransacao","Confirmação de operação de TEF.\n\rStatus da Transação: TEF Confirmado"); 
            }
            else
            {
                logJallaLio.saveLogJallaLio("FinalizarTransacao","Confirmação de operação de TEF.\n\rStatus da Transação: TEF não Confirmado"); 
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return iRetorno;
        }

        /// <summary>
        /// Calls gFinaliza as bound by CarregaDLL rather than resolving it here. Any exception,
        /// including one thrown by CarregaDLL for a missing export, is rethrown as a new Exception.
        /// The original is kept as InnerException and its message is appended to a fixed prefix.
        /// </summary>
        public int FinalizarTransacao()
        {
            try
            {
                if (!CarregaDLL())
                {
                    return 11;
                }

                int iRetorno = gFinaliza();
                if (enableTracer)
                {
                    tracecode.saveTraceLogDtef("FinalizarTransacao", iRetorno);
                }

                if (iRetorno == 0)
                {
                    logJallaLio.saveLogJallaLio("Transacao:FinalizaTransacao", "Confirmação de operação de TEF. \r\nStatus da Transação: TEF Confirmado");
                }
                else
                {
                    logJallaLio.saveLogJallaLio("Transacao:FinalizaTransacao", "Não foi possível efetivar a operação de TEF. \r\nStatus da Transação: TEF não Confirmado");
                }

                if (!bManterDLLCarregada)
                {
                    DescarregaDLL();
                }

                return iRetorno;
            }
            catch (Exception e)
            {
                throw new Exception("VendaCredito.gCredito" + e.Message, e);
            }
        }

        /// <summary>
        /// A null input makes Regex.Replace throw ArgumentNullException. MostraForm passes the Text
        /// of its boxes, which is never null.
        /// </summary>
        public static string GetAlphanumericData(string input)
        {
            // Keeps only ASCII letters and digits and drops everything else, for example "12/34"
            // becomes "1234" and "0.50" becomes "050".
            return new Regex("[^a-zA-Z0-9]").Replace(input, "");
        }
        #endregion

        #region MostraForm

        /// <summary>
        /// Shows one modal prompt. It returns 0 with the answer in sResposta, or -1 with sResposta
        /// empty when the dialog closes with Cancel. sTexto selects the screen: EntraResumo shows
        /// the saved cancellation summary, a name in sOptionText gets a single input box, and
        /// SelecionaOpcao gets a button menu built from menuOptions. Each call points oForm at a
        /// new form.
        /// </summary>
        public int MostraForm(string sLabel, string sTexto, out string sResposta)
        {
            String sOptionText = "EntraCartao|EntraDataValidade|EntraCodigoSeguranca|EntraValor|EntraData|ShowProgress|EntraNumero|EntraResumo|EntraString";
            String sOption = "SelecionaOpcao|KeyPreview";
            bTelaTransacoesPendentes = false;

            sResposta = "";

            EstadoTela = null;

            // Hides the form currently in oForm, such as the message form that
            // Direcao_OnDisplayTerminal shows without blocking, before oForm is replaced below.
            oForm.Visible = false;
            
            if (sTexto == "EntraResumo")
            {
                if (sDadosCanc.Contains("VALOR A CANC."))
                {
                    oForm = createObj.CreateDynamicForm(sLabel, 533, 210, imagem, "picBox1");
                    lblDescricao = createObj.CreateDynamicLabel("lblConteudo", sDadosCanc, -1, 1, 533, 28, 1, 10.75f);
                    lblDescricao.Text = "transação de Cancelamento de Pagamento";

                    // Puts each field of the saved summary on its own line with a colon, so DOC123
                    // becomes a line break followed by DOC: 123. The VALOR A CANC. marker becomes
                    // VALOR A CANC: . here, so Direcao_OnSolicitaConfirmacao no longer finds it
                    // and does not show the same summary again.
                    sDadosCanc = sDadosCanc.Replace("DATA", "\r\nDATA: ");
                    sDadosCanc = sDadosCanc.Replace("VALOR VENDA", "\r\nVALOR VENDA: ");
                    sDadosCanc = sDadosCanc.Replace("VALOR A CANC", "\r\nVALOR A CANC: ");
                    sDadosCanc = sDadosCanc.Replace("DOC", "\r\nDOC: ");

                    TextBox tbMensagem = new TextBox();
                    tbMensagem.Location = new Point(16, 34);
                    tbMensagem.Size = new Size(400, 79);
                    tbMensagem.Font = new Font("Verdana", 10.75F, FontStyle.Bold);
                    tbMensagem.Multiline = true;
                    tbMensagem.Enabled = false;
                    tbMensagem.Text = sDadosCanc;

                    btnNext = createObj.CreateDynamicButton(getImage("Next_48"), "Next", "Confirmar (Enter)", 150, 133, 167, 48);
                    btnHome = createObj.CreateDynamicButton(getImage("Home_48"), "Home", "Sair (Esc)", 323, 133, 167, 48);

                    btnHome.DialogResult = DialogResult.Cancel;
                    btnNext.DialogResult = DialogResult.OK;

                    getDllVersion(1, 1);
                    oForm.Controls.Add(btnNext);
                    oForm.Controls.Add(btnHome);
                    oForm.Controls.Add(lblDescricao);
                    oForm.Controls.Add(tbMensagem);
                    oForm.Controls.Add(lblDllversion);
                    // Only Cancel, from the Sair button, returns -1. Any other close, including
                    // Confirmar, counts as confirmation, and sResposta stays empty.
                    if (oForm.ShowDialog() == DialogResult.Cancel)
                    {
                        return -1;
                    }
                    return 0;
                }
            }

            // Single-field screens. The branches below pick the box and its last constructor
            // argument by prompt name and, for two prompts, also by label text.
            if (sOptionText.IndexOf(sTexto) >= 0)
            {
                oForm = createObj.CreateDynamicForm(sLabel, 533, 210, imagem, "picBox1");

                if (sTexto == "EntraDataValidade")
                {
                    txtCampo = createObj.createDynamicMaskedTextBox("txtCampo", 16, 52, 50, 26, "00/00", string.Empty);
                }
                else if (sTexto == "EntraCodigoSeguranca")
                {
                    if (sLabel == "DIGITE 4 ULTIMOS DIGITOS: ")
                    {
                        tbCampo = createObj.createDynamicTextBox("txtCampo", 16, 52, 56, 26, string.Empty, 4);
                    }
                    else
                    {
                        tbCampo = createObj.createDynamicTextBox("txtCampo", 16, 52, 56, 26, string.Empty, 5);
                    }
                }
                else if (sTexto == "EntraValor")
                {
                    // str is the digit buffer that tbCampo_KeyPress and tbCampo_KeyDown edit.
                    // Clearing it keeps an earlier amount's digits out of this one. The box starts
                    // at 0.00 and is right-aligned.
                    str = "";
                    tbCampo = createObj.createDynamicTextBox("tbCampo", 16, 52, 73, 35, "0.00", 20);
                    tbCampo.RightToLeft = RightToLeft.Yes;
                    tbCampo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
                    tbCampo.KeyPress += new KeyPressEventHandler(tbCampo_KeyPress);
                    tbCampo.KeyDown += new KeyEventHandler(tbCampo_KeyDown);
                }
                else if (sTexto == "EntraData")
                {
                    txtCampo = createObj.createDynamicMaskedTextBox("txtCampo", 16, 52, 73, 26, "00/00/00", string.Empty);
                    EstadoTela = sTexto;

                }
                else if (sTexto == "EntraCartao")
                {
                    tbCampo = createObj.createDynamicTextBox("txtCampo", 16, 52, 155, 27, string.Empty, 19);
                    EstadoTela = sTexto;
                }
                else if (sTexto == "EntraNumero" && sLabel.Contains("NUMERO PARCELAS"))
                {
                    tbCampo = createObj.createDynamicTextBox("txtCampo", 16, 52, 73, 10, string.Empty, 2);
                    EstadoTela = sTexto;
                }
                else if (sTexto == "EntraNumero")
                {
                    tbCampo = createObj.createDynamicTextBox("txtCampo", 16, 52, 73, 26, string.Empty, 6);
                    EstadoTela = sTexto;
                }
                else
                {
                    // The remaining prompts, such as EntraString, get a masked box created with a
                    // null mask.
                    txtCampo = createObj.createDynamicMaskedTextBox("txtCampo", 16, 52, 226, 27, null, string.Empty);
                    EstadoTela = sTexto;
                }

                lblDescricao = createObj.CreateDynamicLabel("lblDescricao", sLabel, -1, 1, 533, 28, 1, 10.75f);
                lblConteudo = createObj.CreateDynamicLabel("lblConteudo", sMensagem, 16, 90, 117, 13, 2, 10.75f);

                btnNext = createObj.CreateDynamicButton(getImage("Next_48"), "Next", "Confirmar (Enter)", 150, 133, 167, 48);
                btnHome = createObj.CreateDynamicButton(getImage("Home_48"), "Home", "Sair (Esc)", 323, 133, 167, 48);

                btnHome.DialogResult = DialogResult.Cancel;
                btnNext.DialogResult = DialogResult.OK;

                getDllVersion(1, 1);
                oForm.Controls.Add(lblDllversion);

                oForm.Controls.Add(btnNext);
                oForm.Controls.Add(btnHome);
                if(sTexto == "EntraCartao" || sTexto == "EntraCodigoSeguranca" || sTexto == "EntraNumero" || sTexto == "EntraValor")
                {
                    oForm.Controls.Add(tbCampo);
                }
                else
                {
                    oForm.Controls.Add(txtCampo);
                }
                oForm.Controls.Add(lblDescricao);
                oForm.Controls.Add(lblConteudo);
                
                // Cancel returns -1 with sResposta still empty, and sMensagem is kept for the next
                // screen.
                if (oForm.ShowDialog() == DialogResult.Cancel)
                {
                    return -1;
                }

                if (sTexto == "EntraData")
                {
                    // When nothing but slashes and blanks remains, the answer is today's date in
                    // dd/MM/yy form. A typed date is returned with its slashes.
                    if (string.IsNullOrEmpty((txtCampo.Text.Replace("/", "")).Trim()))
                    {
                        sResposta = System.DateTime.Now.ToString("dd/MM/yy");
                        txtCampo.Text = sResposta;
                    }
                    else
                    {
                        sResposta = txtCampo.Text;
                    }
                }
                else if (sTexto == "EntraCartao" || sTexto == "EntraCodigoSeguranca" || sTexto == "EntraNumero")
                {
                    sResposta = GetAlphanumericData(tbCampo.Text);
                }
                else if (sTexto == "EntraValor")
                {
                    // GetAlphanumericData drops the decimal point, so the digits are the amount in
                    // cents. They are then padded to the 12-digit width that VendaCredito also
                    // uses for its amount.
                    sResposta = GetAlphanumericData(tbCampo.Text);
                    sResposta = sResposta.PadLeft(12, '0');
                }
                else
                {
                    sResposta = GetAlphanumericData(txtCampo.Text);
                }

                sMensagem = string.Empty;

                return 0;
            }

            // Menu screen, built only when at least one option was stored. Options become buttons
            // in a scrolling panel, 54 pixels apart from y 52, so the first four sit at 52, 106,
            // 160 and 214; the first is focused. The pending menu is taller and adds the grid that
            // newButton_GotFocus fills.
            if (sOption.IndexOf(sTexto) >= 0 && menuOptions.Count >0)
            {
                if (sLabel == "Transações pendentes no sistema:")
                {
                    bTelaTransacoesPendentes = true;
                    oForm = createObj.CreateDynamicForm(sLabel, 316, 501, imagem, "picBox1");
                }
                else
                {
                    oForm = createObj.CreateDynamicForm(sLabel, 316, 401, imagem, "picBox1");
                }
                int y = 52;
                int iLargura = 0;
                int iAltura = 0;
                string sLabelOption = "";
                int vPos = 1;
               
                pnPanel = createObj.CreateDynamicPanel(10, 30, 300, 250);
                oForm.Controls.Add(pnPanel);
                pnPanel.HorizontalScroll.Enabled = true;
                pnPanel.VerticalScroll.Enabled = true;

                foreach (KeyValuePair<int, string> valor in menuOptions)

                {
                    // The caption is the key, " - " and the text, for example 3 - DEBITO.
                    // newButton_Click takes back only the part before the first dash, so option
                    // text containing dashes does not change the number.
                    sLabelOption = valor.Key.ToString() + " - " + valor.Value;

                    iLargura = 250;

                    iAltura = 48;
                    Button btButton = createObj.CreateDynamicButton(getImage("LoginButton"), "newButton_" + vPos, sLabelOption, 30, y, iLargura, iAltura);
                    btButton.FlatAppearance.BorderColor = Color.FromArgb(0, 128, 128);
                    pnPanel.Controls.Add(btButton);
                    btButton.Click += new EventHandler(newButton_Click);
                    btButton.GotFocus += new EventHandler(newButton_GotFocus);
                    pnPanel.AutoScroll = true;
                    if (vPos == 1)
                    {
                        btButton.Select();
                    }
                    vPos = vPos + 1;

                    y += 54;
                }

                int posYButton = 300;

                if (sLabel == "Transações pendentes no sistema:")
                {
                    btnTipoFin7 = createObj.CreateDynamicButton(getImage("Next_48"), "btnTipoFin7", "OK (Enter)", 22, 330, 123, 48);
                    btnTipoFin8 = createObj.CreateDynamicButton(getImage("Home_48"), "btnTipoFin8", "Sair (Esc)", 170, 330, 123, 48);
                   
                    // Label Dll-Versão
                    getDllVersion(2, 2);
                }
                else
                {
                    btnTipoFin7 = createObj.CreateDynamicButton(getImage("Next_48"), "btnTipoFin7", "OK (Enter)", 22, posYButton, 123, 48);
                    btnTipoFin8 = createObj.CreateDynamicButton(getImage("Home_48"), "btnTipoFin8", "Sair (Esc)", 170, posYButton, 123, 48);
                    // Label Dll-Versão
                    getDllVersion(2, 1);
                }

                lblDescricao = createObj.CreateDynamicLabel("lblDescricao", sLabel, -1, 1, 339, 22, 1, 9.75f);

                if (sLabel == "Transações pendentes no sistema:")
                {
                    dgDataGridView = createObj.CreateDynamicDataGridView(2, 385, 339, 90, 9.75f, 2);
                    oForm.Controls.Add(dgDataGridView);
                }

                btnTipoFin7.Click += btnTipoFin7_Click;
                btnTipoFin8.Click += btnTipoFin8_Click;

                oForm.Controls.Add(btnTipoFin7);
                oForm.Controls.Add(btnTipoFin8);
                oForm.Controls.Add(lblDescricao);
                oForm.Controls.Add(lblDllversion);

                EstadoTela = sTexto;
                // No option is chosen until a button of this menu is clicked.
                FormDTEF.sOpcao = "";
                btnTipoFin1.Select();

                // On Cancel, an ordinary menu sets EscapePressed, so the driver's next poll of
                // Direcao_OnOperacaoCancelada reports 1. The pending menu sets SelecionaOpcao
                // instead, so leaving it is not reported as a cancel.
                if (oForm.ShowDialog() == DialogResult.Cancel)
                {

                    if (sLabel != "Transações pendentes no sistema:")
                    {
                        EstadoTela = "EscapePressed";
                    }
                    else
                    {
                        EstadoTela = "SelecionaOpcao";
                    }


                    return -1;
                }

                // FormDTEF.sOpcao is static and written by newButton_Click, so it holds the number
                // of the last option clicked on this menu.
                sResposta = FormDTEF.sOpcao;

                sMensagem = string.Empty;

                return 0;
            }

            // Reached when no earlier branch returned, for example SelecionaOpcao with an empty
            // menuOptions. oForm becomes a new form holding only the prompt label; it is not
            // shown, and the method returns 0 with an empty answer.
            if (sOption.Contains("KeyPreview"))
            {
                oForm = createObj.CreateDynamicForm(sLabel, 332, 300, imagem, "picBox1");

                lblDescricao = createObj.CreateDynamicLabel("lblDescricao", sLabel, -1, 9, 339, 22, 1, 10.75f);
                oForm.Controls.Add(lblDescricao);

                // Label Dll-Versão
                oForm.Controls.Add(lblDllversion);
            }

            sMensagem = string.Empty;

            return 0;
        }
        #endregion

        /// <summary>
        /// Runs the TransacaoEspecial export on a 38-character buffer, a six-character header
        /// followed by 32 spaces. It returns the four characters at offsets 6 to 9 of what the
        /// driver leaves there, and Substring throws if the buffer comes back shorter than 10
        /// characters. An empty string is returned if the library cannot be loaded.
        /// </summary>
        public string TransacaoEspecialDPOS(int iCodigoTransacao, out string dadosDigitados)
        {
            dadosDigitados = "041204" + "                                ";
            System.Text.StringBuilder dados = new System.Text.StringBuilder("040404" + "                                ");

            if (!CarregaDLL())
            {
                return "";
            }

            dllTransacaoEspecial = (TransacaoEspecial)GetDelegateFromDLL("TransacaoEspecial", typeof(TransacaoEspecial));
            int iRetorno = dllTransacaoEspecial(0x79, dados);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return dados.ToString().Substring(6, 4);
        }
        /// <summary>
        /// Reads into three 256-byte buffers. On status 0 each is decoded whole, giving
        /// 256-character strings that keep any zero characters after the data. On any other status,
        /// or a load failure, all three stay empty.
        /// </summary>
        public int TransacaoColetaCartao(int tipoCartao, out string trilha1, out string trilha2, out string trilha3)
        {
            trilha1 = "";
            trilha2 = "";
            trilha3 = "";

            if (!CarregaDLL())
            {
                return 0x0b; // DPOS_E_DRIVER_NAO_INICIALIZADO
            }

            byte[] bTrilha1 = new byte[256];
            byte[] bTrilha2 = new byte[256];
            byte[] bTrilha3 = new byte[256];
            
            dllTransacaoColetaCartao = (_TransacaoColetaCartao)GetDelegateFromDLL("TransacaoColetaCartao", typeof(_TransacaoColetaCartao));

            int iRetorno = dllTransacaoColetaCartao(tipoCartao, bTrilha1, bTrilha2, bTrilha3);
            
            if (iRetorno == 0)
            {
                trilha1 = System.Text.Encoding.ASCII.GetString(bTrilha1);
                trilha2 = System.Text.Encoding.ASCII.GetString(bTrilha2);
                trilha3 = System.Text.Encoding.ASCII.GetString(bTrilha3);
            }
            
            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        #region TRANSAÇÕES
        /// <summary>
        /// The amount is left-padded with zeros to 12 digits. The receipt and control numbers are
        /// padded to 6 digits plus a trailing space, so 123 is sent as 000123 followed by a space.
        /// The result is traced and logged, with the amount read back as cents.
        /// </summary>
        public int VendaCredito(string valorTransacao, string cupom, string NumeroControle)
        {
            try
            {
                if (!CarregaDLL())
                {
                    return 11;
                }

                gCredito = (TransacaoCartaoCredito)GetDelegateFromDLL("TransacaoCartaoCredito", typeof(TransacaoCartaoCredito));

                int Retorno = gCredito(new System.Text.StringBuilder(valorTransacao.PadLeft(12, '0')), new System.Text.StringBuilder(cupom.PadLeft(6, '0') + " "), new System.Text.StringBuilder(NumeroControle.PadLeft(6, '0') + " "));
                
                if (enableTracer)
                {
                    tracecode.saveTraceLogDtef("VendaCredito", Retorno);
                }

                if (Retorno == 0)
                {
                    // The log divides the amount by 100 and formats it with #.00, using the
                    // current culture's decimal separator, so 1050 shows as 10.50 and 50 as .50. A
                    // non-numeric amount makes Convert.ToDecimal throw here, after the driver has
                    // already run, and the catch below rewraps it.
                    logJallaLio.saveLogJallaLio("Transacao:VendaCredito", "Confirmação de venda em cartão de crédito.\r\nStatus da Transação: TEF Confirmado" +
                        "\r\nDados da transação: " +
                        "\r\nValor: " + string.Format("{0:#.00}", Convert.ToDecimal(valorTransacao) / 100) +
                        "\r\nNumero Cupom Fiscal: " + cupom + 
                        "\r\nNSU: " + NumeroControle);                  
                }
                else
                {
                    logJallaLio.saveLogJallaLio("Transacao:VendaCredito", "Não foi possível efetivar a operação de TEF.\r\nStatus da Transação: TEF não Confirmado" +
                        "\r\nDados da transação: " +
                        "\r\nValor: " + string.Format("{0:#.00}", Convert.ToDecimal(valorTransacao) / 100) +
                        "\r\nNumero Cupom Fiscal: " + cupom +
                        "\r\nNSU: " + NumeroControle);
                }

                if (!bManterDLLCarregada)
                {
                    DescarregaDLL();
                }

                return Retorno;
            }
            catch (Exception e)
            {
                throw new Exception("VendaCredito.gCredito" + e.Message,e);
            }
        }
        /// <summary>
        /// Uses the same buffer layout as TransacaoEspecialDPOS with its own six-character header.
        /// iCodigoTransacao is passed to the export, and the fourteen characters from offset 6 are
        /// returned. An empty string is returned if the library cannot be loaded.
        /// </summary>
        public string TransacaoEspecialCPF(int iCodigoTransacao, out string dadosDigitados)
        {
            dadosDigitados = "041204" + "                                ";
            System.Text.StringBuilder dados = new System.Text.StringBuilder("111101" + "                                ");

            if (!CarregaDLL())
            {
                return "";
            }

            dllTransacaoEspecial = (TransacaoEspecial)GetDelegateFromDLL("TransacaoEspecial", typeof(TransacaoEspecial));
            int iRetorno = dllTransacaoEspecial(iCodigoTransacao, dados);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return dados.ToString().Substring(6, 14);
        }

        public string TransacaoEspecialPesquisaSatisfacao(string dadosDigitados)
        {

            // The typed data is fitted to exactly 32 characters after the four-character header;
            // the buffer keeps room for the four-character reply that the driver writes at offset 36.
            string sCampoCpf = "";
            if (dadosDigitados.Length > 32)
            {
                sCampoCpf = dadosDigitados.Substring(0, 32);
            }
            else
            {
                sCampoCpf = dadosDigitados.PadRight(32, ' ');
            }

            //transação 130
            int transacao = 130; //Transacao_PesquisaSatisfacao
            System.Text.StringBuilder dados = new System.Text.StringBuilder("0202" + sCampoCpf, 40);

            if (!CarregaDLL())
            {
                return "";
            }

            dllTransacaoEspecial = (TransacaoEspecial)GetDelegateFromDLL("TransacaoEspecial", typeof(TransacaoEspecial));
            int iRetorno = dllTransacaoEspecial(transacao, dados);

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            // The reply is read at offset 36. If the driver leaves the text shorter than 40
            // characters, Substring throws and an empty string is returned instead.
            try
            {
                return dados.ToString().Substring(36, 4);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Calls TransacaoResgatePremio with two empty buffers, then FinalizarTransacao, and
        /// returns the first call's status. The second call's status reaches only its own log
        /// entry.
        /// </summary>
        public int ConsultaResgatePremio()
        {
            if (!CarregaDLL())
            {
                return 11;
            }

            gTransacaoResgatePremio = (TransacaoResgatePremio)GetDelegateFromDLL("TransacaoResgatePremio", typeof(TransacaoResgatePremio));
            
            int Retorno = gTransacaoResgatePremio(new System.Text.StringBuilder(""), new System.Text.StringBuilder(""));
            
            FinalizarTransacao();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return Retorno;
        }

        /// <summary>
        /// Calls TransacaoReimpressaoCupom, which takes no arguments, and returns its status
        /// unchanged, with no log or trace.
        /// </summary>
        public int ReimpressaoCupom()
        {
            if (!CarregaDLL())
            {
                return 11;
            }

            gReimpressao = (TransacaoReimpressaoCupom)GetDelegateFromDLL("TransacaoReimpressaoCupom", typeof(TransacaoReimpressaoCupom));
            
            int iRetorno = gReimpressao();

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Same padding and logging as VendaCredito, for the TransacaoCartaoDebito export and
        /// without tracing.
        /// </summary>
        public int VendaDebito(string valorTransacao, string cupom, string NumeroControle)
        {
            try
            {
                if (!CarregaDLL())
                {
                    return 11;
                }

                gDebito = (TransacaoCartaoDebito)GetDelegateFromDLL("TransacaoCartaoDebito", typeof(TransacaoCartaoDebito));
                
                int iRetorno = gDebito(new System.Text.StringBuilder(valorTransacao.PadLeft(12, '0')), new System.Text.StringBuilder(cupom.PadLeft(6, '0') + " "), new System.Text.StringBuilder(NumeroControle.PadLeft(6, '0') + " "));

                if (iRetorno == 0)
                {
                    logJallaLio.saveLogJallaLio("Transacao:VendaCredito", "Confirmação de venda em cartão de débito.\r\nStatus da Transação: TEF Confirmado" +
                        "\r\nDados da transação: " +
                        "\r\nValor: " + string.Format("{0:#.00}", Convert.ToDecimal(valorTransacao) / 100) +
                        "\r\nNumero Cupom Fiscal: " + cupom +
                        "\r\nNSU: " + NumeroControle);
                }
                else
                {
                    logJallaLio.saveLogJallaLio("Transacao:VendaCredito", "Confirmação de venda em cartão de débito.\r\nStatus da Transação: TEF não Confirmado" +
                        "\r\nDados da transação: " +
                        "\r\nValor: " + string.Format("{0:#.00}", Convert.ToDecimal(valorTransacao) / 100) +
                        "\r\nNumero Cupom Fiscal: " + cupom +
                        "\r\nNSU: " + NumeroControle);
                }

                if (!bManterDLLCarregada)
                {
                    DescarregaDLL();
                }
                
                return iRetorno;
            }
            catch (Exception e)
            {
                throw new Exception("VendaDébito.gDebito" + e.Message,e);
            }
        }

        public int CancelarTransacao(string NumeroControle)
        {
            strMessageBox = "Confirma o cancelamento da transação ?";
            Int32 Resultado = -1;
            // A null or empty control number skips the driver call, leaving Resultado at -1, so the
            // log records a cancellation not confirmed. The log shows lastNsu, not the number that
            // was passed.
            if (NumeroControle != null)
            {
                if (NumeroControle.Length > 0)
                {
                    try
                    {
                        if (!CarregaDLL())
                        {
                            return 11;
                        }

                        gTransacaoCancelamentoPagamento = (TransacaoCancelamentoPagamento)GetDelegateFromDLL("TransacaoCancelamentoPagamento", typeof(TransacaoCancelamentoPagamento));
                        
                        // The control number is padded as in the sales: six digits plus a trailing
                        // space. If the library cannot be loaded, 11 is returned before anything
                        // is logged.
                        Resultado = gTransacaoCancelamentoPagamento(new System.Text.StringBuilder(NumeroControle.PadLeft(6, '0') + " "));
                    }
                    catch (Exception e)
                    {
                        throw new Exception("CancelarTransacao.gTransacaoCancelamentoPagamento" + e.Message, e);
                    }

                    if (enableTracer)
                    {
                        tracecode.saveTraceLogDtef("CancelarTransacao", Resultado);
                    }
                }
            }

            if (Resultado == 0)
            {
                logJallaLio.saveLogJallaLio("Transacao:CancelarTransacao", "Cancelamento de pagamento.\r\nStatus da Transação: TEF Confirmado" + "\r\nDados da transação: " + "\r\nNSU: " + lastNsu);                                                                
            }
            else
            {
                logJallaLio.saveLogJallaLio("Transacao:CancelarTransacao", "Cancelamento de pagamento.\r\nStatus da Transação: TEF Não Confirmado" + "\r\nDados da transação: " + "\r\nNSU: " + lastNsu);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }

            return Resultado;
        }

        /// <summary>
        /// Sends fixed-width fields: the amount as 12 digits of cents, the receipt and control
        /// numbers as six digits each, S or N, and a reserved area of at least 158 bytes. For
        /// 10.50, receipt 12, control 345 and true, it sends 000000001050, 000012, 000345 and S.
        /// </summary>
        public int CancelarTransacaoCompleta(decimal dValorTransacao, int iNumeroCupom, int iNumeroControle, bool bPermiteAlteracao, string sReservado)
        {
            if (!CarregaDLL())
            {
                return 11;
            }

            gTransacaoCancelamentoPagamentoCompleta = (TransacaoCancelamentoPagamentoCompleta)GetDelegateFromDLL("TransacaoCancelamentoPagamentoCompleta", typeof(TransacaoCancelamentoPagamentoCompleta));
            System.Text.StringBuilder sValorTransacao = new System.Text.StringBuilder(FormataValorDPOS(12, dValorTransacao));
            System.Text.StringBuilder sNumeroCupom = new System.Text.StringBuilder(string.Format("{0:d6}", iNumeroCupom));
            System.Text.StringBuilder sNumeroControle = new System.Text.StringBuilder(string.Format("{0:d6}", iNumeroControle));
            System.Text.StringBuilder sPermiteAlteracao = new System.Text.StringBuilder(FormataSimNaoDPOS(bPermiteAlteracao));
            // The reserved text is left-aligned in 158 characters, so shorter text is padded with
            // spaces and the array is at least 158 bytes.
            byte[] bReservado = System.Text.Encoding.ASCII.GetBytes(string.Format("{0,-158}", sReservado).ToCharArray());

            int iRetorno = gTransacaoCancelamentoPagamentoCompleta(sValorTransacao, sNumeroCupom, sNumeroControle, sPermiteAlteracao, bReservado);
            
            if (iRetorno == 0)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }

        /// <summary>
        /// Multiplies by 100 and truncates toward zero, then zero-pads to the given width: 10.5
        /// gives 000000001050 and 0.999 gives 000000000099. An amount above 21474836.47, which is
        /// int.MaxValue in cents, makes the decimal-to-int cast throw OverflowException.
        /// </summary>
        private string FormataValorDPOS(int iQuantDigitos, decimal dValor)
        {
            int valtran = (int)(dValor * 100);
            return string.Format("{0:d" + iQuantDigitos.ToString() + "}", valtran);
        }

        /// <summary>
        /// Returns the single-letter flag that CancelarTransacaoCompleta sends: S for true, N for
        /// false.
        /// </summary>
        private string FormataSimNaoDPOS(bool bSim)
        {
            if (bSim)
            {
                return "S";
            }
            else
            {
                return "N";
            }
        }

        /// <summary>
        /// Like ConsultaParcelas for the TransacaoResumoVendas export, except the buffer is read
        /// before the library is unloaded. iNumeroControle stays 0 unless the status is 0.
        /// </summary>
        public int TransacaoResumoVendas(out int iNumeroControle)
        {
            iNumeroControle = 0;

            if (!CarregaDLL())
            {
                return 11;
            }

            dllTransacaoResumoVendas = (_TransacaoResumoVendas)GetDelegateFromDLL("TransacaoResumoVendas", typeof(_TransacaoResumoVendas));
            System.Text.StringBuilder sNumeroControle = new System.Text.StringBuilder("0000000");

            int iRetorno = dllTransacaoResumoVendas(sNumeroControle);
            
            if (iRetorno == 0)
            {
                iNumeroControle = Conversor.ToIntDef(sNumeroControle.ToString(), 0);
            }

            if (!bManterDLLCarregada)
            {
                DescarregaDLL();
            }
            return iRetorno;
        }
        #endregion
        #region Close Window
        /// <summary>
        /// Passes the form currently held in oForm to its Closer method. Which form that is depends
        /// on the last screen built, since Load and MostraForm replace oForm.
        /// </summary>
        public void thisCloser()
        {
            oForm.Closer();
        }
        #endregion
        #endregion
    }
}
