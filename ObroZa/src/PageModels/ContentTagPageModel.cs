/*
 * A FreshMvvm page model for a screen where the user types a tag for the content being played.
 * Init takes a PlayMembers object, stores it and builds the Title from it. Each property setter
 * ignores equal values and raises change notifications so bound views refresh. SubmitCommand sends
 * a ContentTag built from the settings service, the stored playMembers and TagName, then returns
 * to the root page, while Cancel and Back go straight to the root. Init must run before Submit,
 * since Submit reads playMembers.product and playMembers.content.
 */
using System;
using FreshMvvm;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using ObroZa.Models;
using Xamarin.Forms;
using ObroZa.FormsVideoLibrary;

namespace ObroZa.PageModels
{
    /// <summary>
    /// コンテンツタグページモデルクラス
    /// </summary>
    public class ContentTagPageModel : FreshBasePageModel
    {
        # region private変数
        /// <summary>
        /// Init sets this to true, and nothing in this class sets it back to false.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Assigned once in the constructor, and the readonly modifier stops later reassignment.
        /// </summary>
        private readonly ISettingsService _settingsService;
        private readonly IProductService _productService;
        /// <summary>
        /// Bound from the view and read only when SubmitCommand runs.
        /// </summary>
        private string _tagName;
        private string _title;
        private FormsVideoLibrary.VideoPlayer _videoPlayer;
        private Product _products;
        private PlayMembers _playMembers;
        #endregion

        #region プロパティ
        /// <summary>
        /// 処理中フラグ
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }

            set
            {
                // Returning early on an equal value means bound views are not notified when
                // nothing changed.
                if (_isRunning == value)
                {
                    return;
                }
                _isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }

        /// <summary>
        /// コンテンツタグ
        /// </summary>
        public string TagName
        {
            get
            {
                return _tagName;
            }

            set
            {
                // Ordinal comparison is case-sensitive, so "abc" to "ABC" counts as a change,
                // while null to null does not.
                if (string.Equals(_tagName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _tagName = value;
                RaisePropertyChanged("TagName");
            }
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged("Title");
            }
        }
        /// <summary>
        /// 動画プレーヤー
        /// </summary>
        public FormsVideoLibrary.VideoPlayer videoPlayer
        {
            get { return _videoPlayer; }
            set
            {
                // object.Equals accepts null on either side, so setting null over null raises
                // nothing.
                if (object.Equals(_videoPlayer, value))
                {
                    return;
                }
                else
                {
                    _videoPlayer = value;
                    RaisePropertyChanged("videoPlayer");
                }
            }
        }

        public Product Product
        {
            get
            {
                return _products;
            }
            set
            {

                if (object.Equals(_products, value))
                {
                    return;
                }
                else
                {
                    _products = value;
                    RaisePropertyChanged("Product");
                    // A second notification goes out under the name returned by
                    // StringResources.hlm(16450), so bindings on that name refresh along with
                    // Product.
                    base.RaisePropertyChanged(StringResources.hlm(16450));
                }
            }
        }
        public PlayMembers playMembers
        {
            get
            {
                return _playMembers;
            }
            set
            {
                if (object.Equals(_playMembers, value))
                {
                    return;
                }
                else
                {
                    _playMembers = value;
                    RaisePropertyChanged("playMembers");
                    // A second notification goes out under the name returned by
                    // StringResources.hlm(18344), alongside playMembers.
                    base.RaisePropertyChanged(StringResources.hlm(18344));
                }
            }
        }
        #endregion

        /// <summary>
        /// コンテンツタグページモデルクラスコンストラクタ
        /// </summary>
        /// <param name="settingsService">設定サービス</param>
        /// <param name="productService">商品サービス</param>
        public ContentTagPageModel(ISettingsService settingsService, IProductService productService)
        {
            _settingsService = settingsService;
            _productService = productService;
        }

        /// <summary>
        /// ページモデル初期化処理
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            // The cast throws InvalidCastException if initData is another type, while a null
            // initData casts to null. Assigning through the property raises the change
            // notifications.
            playMembers = (PlayMembers)initData;

            // Title is the result of passing playMembers through ProductMapper.hqc and then
            // ProductNameReader.hqq.
            Title = ProductNameReader.hqq(ProductMapper.hqc(playMembers));
            IsRunning = true;
        }

        /// <summary>
        /// 提出ボタン押下処理
        /// </summary>
        public Command SubmitCommand
        {
            get
            {
                // Each read of the property builds a fresh Command, so a binding that reads it
                // twice holds two separate instances. The typed tag is sent on the content being
                // played, with the signed-in user and the playing position, before the stack unwinds.
                return new Command(async () =>
                {
                    // GetValueOrDefault turns a null ProductId or ContentId into 0, and TagName is
                    // sent as is, even when null or empty. PopToRoot waits for CreateTag, so an
                    // exception from CreateTag skips the navigation.
                    await _productService.CreateTag(new ContentTag
                    {
                        UserId = _settingsService.UserId, UserName = _settingsService.Username, TenantId = _settingsService.TenantId,
                        ProductId = playMembers.product.ProductId.GetValueOrDefault(), ProductName = playMembers.product.Name,
                        ContentId = playMembers.content.Id.GetValueOrDefault(), ContentName = playMembers.content.Name,
                        TagName = TagName, TagTimeStamp = InitialData.timestamp.ToString()
                    }, _settingsService.AuthAccessToken);
                    // After a successful send the user returns to the root page, not to the
                    // previous page.
                    await CoreMethods.PopToRoot();
                });
            }
        }

        /// <summary>
        /// キャンセルボタン押下処理
        /// </summary>
        public Command CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Cancel unwinds the whole stack to the root page, as submit does once the
                    // tag is sent.
                    await CoreMethods.PopToRoot();
                });
            }
        }

        /// <summary>
        /// 戻るボタン押下処理
        /// </summary>
        public Command BackCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Back does exactly what Cancel does, and discards any typed tag without
                    // sending it.
                    await CoreMethods.PopToRoot();
                });
            }
        }

    }
}
