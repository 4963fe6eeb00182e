using System;
using System.Runtime.InteropServices;

namespace JALREZA.Camera_TI
{
    /// <summary>
    /// 运行C#调用TI提供的镜头模块
    /// </summary>
    public class Caerma_TI
    {
        /// <summary>
        /// 初始化Camera
        /// </summary>
        /// <param name="pHWND">控件激活句柄。</param>
        /// <returns>
        /// 0：RESULT_SUCCESS     1：RESULT_ERR_INITFAILED     </returns>
        [DllImport("CameraDll.dll",EntryPoint="CameraInit")]
        public static extern int CameraInit(IntPtr pHWND);

        /// <summary>
        /// 释放分配给Camera的资源
        /// </summary>
        /// <returns>
        /// 0：RESULT_SUCCESS</returns>
        [DllImport("CameraDll.dll", EntryPoint = "CameraDeinit")]
        public static extern int CameraDeinit();

        /// <summary>
        /// 开启视频显示
        /// </summary>
        /// <returns>
        /// 0：RESULT_SUCCESS
        /// 2：RESULT_ERR_VIDEOSTARTING
        /// 11：RESULT_ERR_EXCEPTION
        /// </returns>
        [DllImport("CameraDll.dll", EntryPoint = "CameraStartVideo")]
        public static extern int CameraStartVideo();

        /// <summary>
        /// 中止视频显示
        /// </summary>
        /// <returns>
        /// 0：RESULT_SUCCESS
        /// 3：RESULT_ERR_VIDEOHASSTOPED
        /// 11：RESULT_ERR_EXCEPTION
        /// </returns>
        [DllImport("CameraDll.dll", EntryPoint = "CameraStopVideo")]
        public static extern int CameraStopVideo();

        /// <summary>
        /// 拍照配置
        /// 在拍照之前进行配置，只需要配置一次。
        /// 保存图片需指定配置的参数，服务运行、保存图片、释放资源的过程中请参数不要变化。
        /// 分配内存用于存储图片数据
        /// </summary>
        /// <param name="nWidth">图片宽度</param>
        /// <param name="nHeight">图片高度</param>
        /// <param name="nFormat">图片格式</param>
        /// <param name="pBuffer">分配内存缓存指针,在此暂不使用此参数，由服务模块分配缓存区</param>
        /// <param name="nBufferSize">分配内存缓存大小</param>
        /// <returns>0：RESULT_SUCCESS
        /// 4：RESULT_ERR_PARAMETER
        /// 9：RESULT_ERR_PHOTOFAILED
        /// 10：RESULT_ERR_PHOTOING
        /// </returns>
        [DllImport("CameraDll.dll", EntryPoint = "CameraPhotoConfig")]
        private static extern int CameraPhotoConfig(Int32 nWidth, Int32 nHeight, Int32 nFormat, ref byte pBuffer, Int32 nBufferSize);


        /// <summary>
        /// 保存目前视频缓冲区里的最新一帧作为图片
        /// 保存目前视频缓冲区里的最新一帧作为图片，并保存到指定路径的文件中去
        /// </summary>
        /// <param name="nWidth">图像宽度</param>
        /// <param name="nHeight">图像高度</param>
        /// <param name="nFormat">图像格式</param>
        /// <param name="szName">文件存储路径</param>
        /// <returns>0：RESULT_SUCCESS
        /// 4：RESULT_ERR_PARAMETER
        /// 9：RESULT_ERR_PHOTOFAILED
        /// 13：RESULT_ERR_PHOTONAME
        /// </returns>
        [DllImport("CameraDll.dll",EntryPoint="CameraPhotoSave")]
        private static extern int CameraPhotoSave(Int32 nWidth, Int32 nHeight, Int32 nFormat, string szName);

        /// <summary>
        /// 自动聚焦
        /// </summary>
        /// <param name="iFocusVal">未使用，传0即可。</param>
        /// <returns>
        /// 0: 对焦成功: RESULT_SUCCESS
        /// 12: 对焦失败: RESULT_ERR_FOCUS
        /// 3: 视频未开启: RESULT_ERR_VIDEOHASSTOPED
        /// 10: 正在拍照: RESULT_ERR_PHOTOING
        /// </returns>
        [DllImport("CameraDll.dll",EntryPoint="CameraFocus")]
        public static extern int CameraFocus(Int32 iFocusVal);


        /// <summary>
        /// This import is private, so callers reach it only through FlashLightOn and FlashLightOff,
        /// which means only the values 1 and 0 are ever passed to the native module. Its int result
        /// uses the same codes as Result_t, which reserves 6 and 7 for light states.
        /// </summary>
        [DllImport("CameraDll.dll", EntryPoint = "CameraSetFlash")]
        private static extern int CameraSetFlash(Int32 iFlashVal);
        #region 封装SDK

        // 缓存区
        private static byte pBuffer=0;

        /// <summary>
        /// 拍照配置
        /// </summary>
        /// <param name="nWidth">图片宽</param>
        /// <param name="nHeight">图片高</param>
        /// <param name="nFormat">图片格式</param>
        /// <param name="nBufferSize">分配给图片的内存空间</param>
        /// <returns></returns>
        public static int TakePhotoConfig(int nWidth,int nHeight,int nFormat,int nBufferSize)
        {
            // The native call takes a pointer, and "ref pBuffer" hands it the address of this
            // single static byte for the duration of the call. The doc on CameraPhotoConfig says
            // the service module allocates the image buffer itself, so this argument only fills
            // the parameter slot. nBufferSize is forwarded unchanged and is not tied to the one
            // byte sent here. The native doc says this configuration is needed once, before any
            // save.
            return CameraPhotoConfig(nWidth, nHeight, nFormat, ref pBuffer, nBufferSize);
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="nWidth">图片宽</param>
        /// <param name="nHeight">图片高</param>
        /// <param name="nFormat">图片格式</param>
        /// <param name="szName">文件路径</param>
        /// <returns></returns>
        public static int TakePhotoSave(int nWidth, int nHeight, int nFormat, string szName)
        {
            // Width, height and format must be the same values given to TakePhotoConfig, because
            // the native doc requires the configured parameters to stay unchanged while the
            // service runs, saves and releases. With no CharSet set on the import, szName is
            // marshalled as an ANSI string. A bad path is reported through the return value, code
            // 13, rather than by an exception.
            return CameraPhotoSave(nWidth, nHeight, nFormat, szName);
        }

        /// <summary>
        /// 打开闪光灯
        /// </summary>
        /// <returns></returns>
        public static int FlashLightOn()
        {
            // 1 is the native value for "on". The result is returned unchecked, so callers should
            // compare it with Result_t.RESULT_SUCCESS.
            return CameraSetFlash(1);
        }

        /// <summary>
        /// 关闭闪关灯
        /// </summary>
        /// <returns></returns>
        public static int FlashLightOff()
        {
            // 0 is the native value for "off". As with FlashLightOn, any failure comes back only
            // as a nonzero Result_t code, never as an exception.
            return CameraSetFlash(0);
        }
        #endregion
        /// <summary>
        /// Camera_TI返回值
        /// </summary>
        public enum Result_t
        {
            ///<summary>
            /// 拍照成功
            ///</summary>
            RESULT_SUCCESS = 0,
            ///<summary>
            /// 初始化失败（注意存在初始化句柄为空的情况）
            ///</summary>
            RESULT_ERR_INITFAILED = 1,
            ///<summary>
            /// 视频开启中
            ///</summary>
            RESULT_ERR_VIDEOSTARTING = 2,
            ///<summary>
            /// 视频终止
            ///</summary>
            RESULT_ERR_VIDEOHASSTOPED = 3,
            ///<summary>
            /// 参数错误
            ///</summary>
            RESULT_ERR_PARAMETER = 4,
            ///<summary>
            /// 缓存错误
            ///</summary>
            RESULT_ERR_BUFFER = 5,
            ///<summary>
            /// 灯光开启中
            ///</summary>
            RESULT_ERR_LIGHTOPENING = 6,
            ///<summary>
            /// 灯光关闭中
            ///</summary>
            RESULT_ERR_LIGHTHASCLOSED = 7,
            ///<summary>
            /// 驱动程序错误
            ///</summary>
            RESULT_ERR_DRIVER = 8,
            ///<summary>
            /// 照片拍摄失败
            ///</summary>
            RESULT_ERR_PHOTOFAILED = 9,
            ///<summary>
            /// 拍照中
            ///</summary>
            RESULT_ERR_PHOTOING = 10,
            ///<summary>
            /// 异常错误
            ///</summary>
            RESULT_ERR_EXCEPTION = 11,
            ///<summary>
            /// 对焦失败
            ///</summary>
            RESULT_ERR_FOCUS = 12,
            ///<summary>
            /// 文件名错误
            ///</summary>
            RESULT_ERR_PHOTONAME = 13,
            ///<summary>
            /// 照片保存错误
            ///</summary>
            RESULT_ERR_SAVEPHOTO = 14,
            ///<summary>
            /// 对比度设置错误
            ///</summary>
            RESULT_ERR_CONTRAST = 15,
            ///<summary>
            /// 曝光度设置错误
            ///</summary>
            RESULT_ERR_EXPOSURE = 16,
            ///<summary>
            /// 白平衡设置错误
            ///</summary>
            RESULT_ERR_WHITEBALANCE = 17,
            ///<summary>
            /// 颜色效果设置错误
            ///</summary>
            RESULT_ERR_COLOR = 18,
            ///<summary>
            /// 绘制效果设置错误
            ///</summary>
            RESULT_ERR_PICSTYLE = 19,
            ///<summary>
            /// 亮度设置错误
            ///</summary>
            RESULT_ERR_BRIGHTNESS = 20,
            ///<summary>
            /// 饱和度设置错误
            ///</summary>
            RESULT_ERR_SATURATION = 21
        }
    }
}
